/*
 * Shows a control hint only while currentMeters is strictly between 8 and 30. The horizontal
 * overlay appears when the saved ControlsOrientation is 1, the vertical one otherwise, and neither
 * appears outside that range.
 */
using UnityEngine;

public class TransparentTutorial : MonoBehaviour
{
    public GameObject horizontal;
    public GameObject vertical;

    /// <summary>
    /// Set once in Start; because it is static, every instance shares it.
    /// </summary>
    public static bool isHorizontal = false;

    void Start()
    {
        if (PlayerPrefs.GetInt("ControlsOrientation") == 1)
        {
            isHorizontal = true;
        }
        else
        {
            isHorizontal = false;
        }
    }

    void Update()
    {
        if (GameStats.currentMeters > 8 && GameStats.currentMeters < 30)
        {
            if (isHorizontal)
            {
                horizontal.SetActive(true);
                vertical.SetActive(false);
            }
            else
            {
                horizontal.SetActive(false);
                vertical.SetActive(true);
            }
        }
        else
        {
            horizontal.SetActive(false);
            vertical.SetActive(false);
        }
    }
}
