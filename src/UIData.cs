/*
 * Binds a Text to the game statistic chosen by ShowData; while enabled it listens to the static
 * GameDataManager.Check broadcast and rewrites its text only when the broadcast names its own
 * statistic.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIData : MonoBehaviour
{
	public GameDataManager.DataStyle ShowData;
	Text ShowText;
	Vector3 StartScale;

    void Awake()
    {
        ShowText = GetComponent<Text>();
        // The starting scale is kept so the score pulse always returns to it, even after being
        // interrupted.
        StartScale = transform.localScale;
    }

    void OnEnable()
	{
		GameDataManager.Check += Check;
		Check(ShowData);
	}

	void OnDisable()
	{
		GameDataManager.Check -= Check;
	}

	void Check( GameDataManager.DataStyle _ds)
	{
		if(_ds!=ShowData) return;

		switch (_ds) 
		{
			case GameDataManager.DataStyle.Score:		
                // Running tweens are killed first so pulses do not overlap; a nonzero score scales
                // to 1.5 times over 0.1 s and back over 0.15 s, while a score of zero updates
                // without a pulse.
                transform.DOKill(false);
                if (GameManager.CurrentScore != 0)
                {
                    transform.DOScale(StartScale * 1.5f, 0.1f).OnComplete(() =>
                    {
                        transform.DOScale(StartScale, 0.15f);
                    });
                }
                ShowText.text = GameManager.CurrentScore.ToString();
			break;
			case GameDataManager.DataStyle.Rate:		
                ShowText.text = GameManager.Rate.ToString();
			break;
			case GameDataManager.DataStyle.Record:	
                ShowText.text = GameManager.Record.ToString();
			break;
			case GameDataManager.DataStyle.Mode:	
				switch (GameManager.Mode) 
				{
                    case 0: 
                        if (LanguageManager.LanguageID == 0) ShowText.text = "模式：游乐场";
                        else ShowText.text = "MODE: Arcade";
						break;
					case 1:
                        if (LanguageManager.LanguageID == 0) ShowText.text = "模式：时间";
                        else ShowText.text = "MODE: Time";
						break;
				}
			break;
			case GameDataManager.DataStyle.Gold:		ShowText.text = GameManager.Gold.ToString();
			break;
			case GameDataManager.DataStyle.RewardGold:	ShowText.text = GameManager.RewardGold.ToString();
			break;
			case GameDataManager.DataStyle.AchieveTitle:
                // The title is indexed by achievement level capped at 8, so all levels above 8
                // share the title at index 8.
                ShowText.text = GameDataManager.Title[Mathf.Min(8, AchievementCtrl.AchieveLv)];
			break;
		}
	}
}
