/*
 * Turns player input into pass or arrest decisions, sent to the tutorial when one is referenced
 * and to GameController otherwise. A pointer press records where it started, and the release
 * compares horizontal movement: a swipe right passes, a swipe left arrests, and a short tap
 * decides by screen half. The right and left arrow keys do the same from Update.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class InputController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Set only by a press the tutorial did not consume; further presses are ignored until the
    /// release clears it.
    /// </summary>
    bool down;
    Vector2 startPos;
    public void OnPointerDown(PointerEventData data)
    {
        if (!GameController.Instance().gameStarted)
        {
            return;
        }
        if (down)
        {
            return;
        }
        startPos = data.position;
        if (GameController.Instance().tutorial != null)
        {
            // A true return means the tutorial used the press, so the release does nothing.
            if (GameController.Instance().tutorial.PointerDown())
            {
                return;
            }
        }

        down = true;
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (down)
        {
            // The dot product with the right unit vector is the horizontal drag in pixels: 50 to
            // the right gives 50 and passes, while 8 to the left gives -8 and falls through to the
            // screen-half test.
            float dot = Vector2.Dot(Vector2.right, data.position - startPos);
            if (GameController.Instance().tutorial != null)
            {
                if (dot > 10)
                {
                    GameController.Instance().tutorial.Pass();
                }
                else if (dot < -10)
                {
                    GameController.Instance().tutorial.Arrest();
                }
                else
                {
                    if(data.position.x > Screen.width/2)
                        GameController.Instance().tutorial.Pass();
                    else
                        GameController.Instance().tutorial.Arrest();
                }
                down = false;
            }
            else
            {
                if (dot > 10)
                {
                    GameController.Instance().Pass();
                }
                else if (dot < -10)
                {
                    GameController.Instance().Arrest();
                }
                else
                {
                    if (data.position.x > Screen.width / 2)
                    {
                        GameController.Instance().Pass();
                    }
                    else
                    {
                        GameController.Instance().Arrest();
                    }
                }
                down = false;
            }
        }
    }


    private void Update()
    {
        if (!GameController.Instance().gameStarted)
        {
            return;
        }
        Tutorial tutorial = GameController.Instance().tutorial;
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (tutorial != null)
                tutorial.Arrest();
            else
                GameController.Instance().Arrest();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (tutorial != null)
                tutorial.Pass();
            else
                GameController.Instance().Pass();
        }
    }
}
