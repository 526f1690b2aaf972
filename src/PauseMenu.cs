/*
 * Shows the score in a pause panel and hides it; Unpause goes through GameController.Pause, which
 * hides the panel and restores time.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public GameObject menu;
    public Text lblScore;

    private void Start()
    {
        menu.SetActive(false);
    }

    public void Show(int score)
    {
        lblScore.text = "Score "+score;
        menu.SetActive(true);
    }

    public void Hide()
    {
        menu.SetActive(false);
    }

    public void Unpause()
    {
        GameController.Instance().Pause();
    }
}
