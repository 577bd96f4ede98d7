/*
 * Localizes one UI element on Start. For a Text, its own text is passed through
 * LanguageManager.Translate. For an Image, when LanguageID is above 0, it switches to
 * Img[LanguageID - 1], resizes to that sprite and moves to Pos if Pos is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageCtrl : MonoBehaviour
{
    private void Start()
    {
        if (this.mType == LanguageCtrl._Type._Text)
        {
            this.ShowContent = base.GetComponent<Text>();
            this.ShowContent.text = LanguageManager.Translate(this.ShowContent.text);
        }
        else if (this.mType == LanguageCtrl._Type._Image && LanguageManager.LanguageID > 0)
        {
            this.ShowImg = base.GetComponent<Image>();
            this.ShowImg.sprite = this.Img[LanguageManager.LanguageID - 1];
            this.ShowImg.SetNativeSize();
            // A zero Pos means the image keeps its current position.
            if (this.Pos != Vector3.zero)
            {
                this.ShowImg.transform.localPosition = this.Pos;
            }
        }
    }

    public LanguageCtrl._Type mType = LanguageCtrl._Type._Text;

    private Text ShowContent;

    private Image ShowImg;

    public Sprite[] Img;

    public Vector3 Pos;

    public enum _Type
    {
        _Image,

        _Text
    }
}
