using UnityEngine;
using DG.Tweening;
public class AlertController : MonoBehaviour
{
    private Vector3 originalPos;
	// Use this for initialization
    void Awake()
    {
        // Captured once, when the panel first becomes active, before the first Show moves the
        // content; Show slides the content back to this point.
        originalPos = transform.position;
    }
    public void Show()
    {
        this.gameObject.SetActive(true);
        var go = transform.FindChild("Content");
        // Starts the content lower by its rect height over 100, so a 500-high rect rises 5 units.
        go.position = go.position - (go.GetComponent<RectTransform>().rect.height / 100f * Vector3.up);
        GetComponent<CanvasGroup>().DOFade(1,0.38f).SetEase(Ease.OutBack);
        go.GetComponent<RectTransform>().DOMove(originalPos, 0.38f).SetEase(Ease.OutBack); 
    }
    public void Hide()
    {
        BackgroundMusic.Instance.PlayEffect(SoundType.Close);
        var go = transform.FindChild("Content");
        GetComponent<CanvasGroup>().DOFade(0 ,0.38f).SetEase(Ease.InBack);
        go.GetComponent<RectTransform>().DOMoveY( - go.GetComponent<RectTransform>().rect.height / 100f ,0.38f).SetEase(Ease.InBack).OnComplete(delegate
        {
            this.gameObject.SetActive(false);
        });
    }
}
