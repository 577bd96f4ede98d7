/*
 * One background entry in a list. Its sibling index picks its sprite from
 * GameManager.instance.BGsp, and each time it is enabled it shows a lock at half opacity unless
 * its "Scene" key is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneSkin : MonoBehaviour
{
    public Image SceneImg;
    public Image Lock;
    private int id = -1;

    private int ID
    {
        get
        {
            if (id == -1)
            {
                // Read on first access and then cached, so the sibling order must be settled
                // before the entry is first enabled.
                id = transform.GetSiblingIndex();
                SceneImg.sprite = GameManager.instance.BGsp[id];
            }
            return id;
        }

    }

    private void OnEnable()
    {
        Check(ID);
    }

    private void Check(int _id)
    {
        if (_id != ID)
        {
            return;
        }
        if (!PlayerPrefs.HasKey("Scene" + _id))
        {
            Lock.gameObject.SetActive(true);
            SceneImg.color = new Color(1, 1, 1, 0.5f);
        }
        else
        {
            Lock.gameObject.SetActive(false);
            SceneImg.color = new Color(1, 1, 1, 1);
        }
    }
}
