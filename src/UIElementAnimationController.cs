/*
 * Each enable snaps the element to startPos, then after startWait seconds tweens it to moveToPos,
 * using speed as the tween time in seconds.
 */
using UnityEngine;

public class UIElementAnimationController : MonoBehaviour
{
    public Vector3 startPos;
    public Vector3 moveToPos;
    public float startWait;
    public float speed = 0.1f;
    public LeanTweenType type=LeanTweenType.easeOutBack;


    void OnEnable()
    {
        GetComponent<RectTransform>().anchoredPosition = startPos;

        Invoke("animateElement", startWait);
    }

    void animateElement()
    {
        LeanTween.move(GetComponent<RectTransform>(), moveToPos, speed).setEase(type);
    }
}
