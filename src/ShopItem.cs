/*
 * Draws one shop entry: a row of up to six progress segments, an upgrade button, a title and a
 * description, all set by callers.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {
    public GameObject[] progressFronts;
    public GameObject[] progressBacks;
    public GameObject updateButton;

    public UILabel buttonTitle;
    public UILabel desctiption;

    public int numberOfUpdates = 4;

    void Start()
    {
        // Clamps numberOfUpdates to 0–6 and shows that many background segments. The loops always
        // index six entries, so both arrays need at least six.
        numberOfUpdates = Mathf.Min(numberOfUpdates, 6);
        numberOfUpdates = Mathf.Max(numberOfUpdates, 0);

        for (int i = 0; i < 6; i++)
        {
            if (i < numberOfUpdates)
            { 
                progressBacks[i].SetActive(true);
            }
            else
            {
                progressBacks[i].SetActive(false);
            }
        }
    }
    public void setUpdate(int val)
    {
        // Example: with numberOfUpdates 5 and val 6, five segments light up; a val of zero or less
        // lights none.
        val = Mathf.Min(numberOfUpdates, val);
        for (int i = 0; i < 6; i++)
        {
            if (i < val)
            {
                progressFronts[i].SetActive(true);
            }
            else
            {
                progressFronts[i].SetActive(false);
            }
        }
    }
    public void setButtonTitle(string title)
    {
        buttonTitle.text = title;
    }
    public void setDescription(string desc)
    {
        desctiption.text = desc;
    }
}
