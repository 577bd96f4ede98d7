/*
 * Snaps a horizontal ScrollRect to whole pages, one per ball or background sprite depending on the
 * current scene. Page width is taken from the layout group's spacing, and page n sits at content x
 * = -n × width. On release the nearest page is chosen and tweened to; ExitPage and EnterPage fire
 * at once, and CompleteChange fires when the move ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIScrollRect : MonoBehaviour
{
	public RectTransform Content;

    int PageNum;					// 頁數
	float Width;					// 寬度
	ScrollRect sr;
	public int CurrentPage=-1;

    // 輔助屬性，顯示當前頁面
	public int choosepage;
	public int ChoosePage
	{
		get
		{
			// Nearest page from the content offset, clamped to the valid range; with width 300 and
			// x = -760, 2.53 rounds to page 3. A click plays on a page change only while the
			// pointer is held.
			if(choosepage != Mathf.Clamp(Mathf.RoundToInt(-Content.anchoredPosition.x/Width),0,PageNum-1))
			{
				if(bo_audio)
				AudioManager.Play(0);
				choosepage = Mathf.Clamp(Mathf.RoundToInt(-Content.anchoredPosition.x/Width),0,PageNum-1);
			}
			return choosepage;
		}
	}

	public bool bo_audio = false;
	void Awake()
	{
		sr = GetComponent<ScrollRect>();


        // 依照此場景的 sprite[] 長度分配
		if(GameManager.CurrentScene == GameManager.SceneName.BallSkin) PageNum = GameManager.instance.BallSp.Length;
		else PageNum = GameManager.instance.BGsp.Length;

        // 取得分頁間距
		Width = Content.GetComponent<HorizontalLayoutGroup>().spacing;
	}
 
	void OnEnable ()
	{
		bo_audio = false;
		if(GameManager.CurrentScene == GameManager.SceneName.BallSkin) ChangeToPage(GameManager.instance.CurrentBallID);
		else ChangeToPage(GameManager.instance.CurrentSceneID);
    }

	void Update()
	{
		if(Input.GetMouseButtonUp(0))
		{
			bo_audio = false;
			// No snap starts while a content tween is still running.
			if(!DOTween.IsTweening(Content)) ChangeToPage(GetTargetPage());
		}
		if(Input.GetMouseButtonDown(0))
		{
			bo_audio = true;
			// Pressing stops the snap tween so the drag takes over.
			Content.DOKill(false);
		}
	}
    
    int GetTargetPage()
    {
        // Velocity is zeroed so inertia does not carry the content past the chosen page.
        sr.velocity = Vector2.zero;	// 將其速度直接改為0

        // 以滑動的兩端區格數為一半的時候切頁為基準
        return Mathf.Clamp(Mathf.RoundToInt(-Content.anchoredPosition.x / Width), 0, PageNum - 1);
    }
    public void ChangeToPage ( int page ) 
	{
		if(CurrentPage != page)
		{
            // 離開當前頁面
			TriggerExitPage (CurrentPage);
            // 進入下一個頁面
			TriggerEnterPage (page);
            // 設定各個頁面的移動位置，並在結束時回傳切換完成，媥併替換當前頁面
			Content.DOAnchorPosX (-page * Width, 0.4f).SetEase(Ease.OutSine).OnComplete (() => 
			{
                TriggerCompleteChange(page);
                CurrentPage = page;
			});
		}
		
		else Content.DOAnchorPosX(-page * Width,0.4f).SetEase(Ease.OutSine);	// 若為當前頁面則只做移動
	}

    // 所有進入page事件
	public static System.Action<int> EnterPage;
    // 觸發事件
    public static void TriggerEnterPage ( int page ) 
    {
        if ( EnterPage != null )
        {
            EnterPage ( page );
        }
    }

	// 所有退出page事件
	public static System.Action<int> ExitPage;
	// 觸發事件
	public static void TriggerExitPage ( int page ) 
	{
		if ( ExitPage != null ) 
		{
			ExitPage ( page );
		}
	}

	// 所有切換page事件
	public static System.Action<int> CompleteChange;
	// 觸發事件
	public static void TriggerCompleteChange ( int page ) 
	{
		if ( CompleteChange != null ) 
		{
			CompleteChange ( page );
		}
	}
}
