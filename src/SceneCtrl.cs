/*
 * Base for every screen controller: OpenScene fades the object's CanvasGroup in, while CloseScene
 * hides it at once.
 */
using DG.Tweening;
using UnityEngine;

public class SceneCtrl : MonoBehaviour
{
    [HideInInspector]
    public CanvasGroup cg;

    public CanvasGroup CG
    {
        get
        {
            if (cg == null)
            {
                cg = GetComponent<CanvasGroup>();
            }
            return cg;
        }
    }

    public virtual void OpenScene()
    {
        // Killing earlier tweens stops a fade that is still running from fighting this one, and
        // SetUpdate(true) keeps the fade moving while Time.timeScale is 0.
        CG.DOKill();
        CG.alpha = 0;
        gameObject.SetActive(true);
        CG.DOFade(1, 0.2f).SetEase(Ease.Linear).SetUpdate(true);
    }

    public virtual void CloseScene()
    {
        gameObject.SetActive(false);
    }
}
