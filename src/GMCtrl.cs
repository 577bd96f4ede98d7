/*
 * Keeps static mass and force values plus the bounciness of a shared physic material, resets them
 * to defaults in Awake, copies them into four input fields on enable, and parses each field's
 * edited text back into its value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMCtrl : SceneCtrl
{
    public static float Mass = 35;
    public static float ForceX = 3.2f;
    public static float ForceY = 13;

    public PhysicMaterial PM;
    public InputField[] InputBtn;

    void Awake()
    {
        PM.bounciness = 0.6f;

        Mass = 35;
        ForceX = 3.2f;
        ForceY = 13;
    }
    void OnEnable()
    {
        InputBtn[0].text = Mass.ToString();
        InputBtn[1].text = ForceX.ToString();
        InputBtn[2].text = ForceY.ToString();
        InputBtn[3].text = PM.bounciness.ToString();
    }

    public void InputMass(string _s)
    {
        Mass = float.Parse(_s);
    }
    public void InputForceX(string _s)
    {
        ForceX = float.Parse(_s);
    }
    public void InputForceY(string _s)
    {
        ForceY = float.Parse(_s);
    }
    public void InputBounce(string _s)
    {
        // Clamping to 0..1 and then re-reading the field keeps the text and the material equal:
        // typing 1.7 shows and applies 1.
        InputBtn[3].text = Mathf.Clamp(float.Parse(_s), 0, 1).ToString();
        PM.bounciness = float.Parse(InputBtn[3].text);
    }
}
