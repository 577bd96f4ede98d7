using UnityEngine;

/// <summary>
/// One basket: the board, its Rim and the goal trigger under the rim. Only the basket of the
/// current direction is shown.
/// </summary>
public class Backboard : MonoBehaviour
{
    public Transform Goal;

    public void Appear()
    {
        gameObject.SetActive(true);
    }

    public void Disappear()
    {
        gameObject.SetActive(false);
    }
}
