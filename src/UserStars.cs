/*
 * Lights the user's star icons to match the count from Common.GetUserStars().
 */
using UnityEngine;

public class UserStars : MonoBehaviour
{
    public GameObject starImage1;
    public GameObject starImage2;
    public GameObject starImage3;
    public GameObject starImage4;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetUserStars()
    {
        int stars = Common.GetUserStars();

        GameObject[] stars2Light = { starImage1, starImage2, starImage3, starImage4 };

        // Turns on stars in order: a count of 2 lights starImage1 and starImage2, and a count of 0
        // or less lights none. Stars already on are never switched off.
        for (int i = 1; i <= stars; i++)
        {
            stars2Light[i - 1].SetActive(true);
        }
    }
}
