/*
 * Drives the police threat display. setThreatLevel sets the fill target to the level divided by
 * maxThreatLevel and turns the siren blink on at or above the maximum. Update eases the filler
 * toward that target and blinks the icon. Paying deducts FineValue, clears the police status and
 * hides the panel, and disabling resets the threat state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoliceFine : MonoBehaviour
{
    public int maxThreatLevel = 3;
    public Image iconPolice;
    public Image ThreatLevelFiller;
    public bool OnSiren;
    public bool OnActive;
    public Color ThreatColorBlink;
    public int FineValue = 250;
    private float fillThreat;
    private float targetFill;
    public Button payingFineBtn;

    void OnEnable()
    {
        payingFineBtn.onClick.RemoveAllListeners();
        payingFineBtn.onClick.AddListener(() => { PayMyFine(); });
    }
    void OnDisable()
    {
        OnActive = OnSiren = false;
        maxThreatLevel = 3;
        fillThreat = targetFill = 0f;
    }
    public void setThreatLevel(int level)
    {
        OnActive = true;
        fillThreat = Mathf.FloorToInt(level);
        // This is float division: level 2 of 3 gives a target of about 0.67, and the filler then
        // moves toward it at one unit per second.
        targetFill = fillThreat/maxThreatLevel;
        if(fillThreat >= maxThreatLevel){
            OnSiren = true;
        }else{
            // Below the maximum the icon is reset to white and stops blinking.
            OnSiren = false;
            iconPolice.color = Color.white;
        }
    }

    void Update()
    {
        if (OnActive)
        {
            ThreatLevelFiller.fillAmount = Mathf.MoveTowards(ThreatLevelFiller.fillAmount, targetFill, Time.deltaTime);
            if (OnSiren)
            {
                ThreatColorBlink = Color.Lerp(Color.red, Color.blue, Mathf.PingPong(Time.time, 2f));
                iconPolice.color = ThreatColorBlink;
            }

        }
    }

    public void PayMyFine(){
        EventHandlers.updateCash(-FineValue);
        GameManager.Instance.setPoliceStatus(false);
        gameObject.SetActive(false);
    }
}
