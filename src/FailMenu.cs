/*
 * Shows the game-over panel in one of three styles, each with its own headline words, background
 * sprite and stickers. It then prints the score and saves a new best to PlayerPrefs. Before
 * showing, ContinueOrNo picks between the continue and replay buttons from the Continue
 * preference. Show3 also moves a given Person's sprites into the photo slot. Start hides the
 * panel, and Hide hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailMenu : MonoSingleton<FailMenu> {
    public GameObject failMenu;
	public Image back;
	public Sprite white;
	public Sprite red;
	public Text word1;
	public Text word2;
	public Image sticker1;
	public Image sticker2;
	public Image sticker3;
	public Image sticker4;
	public Transform placeForPhoto;
	public Material maskableMaterial;
	public Text lblScore;
	public Text lblRecord;
	public GameObject btnReplay;
	public GameObject btnContinue;

	protected override void Init() {
		base.Init();
	}

    // Use this for initialization
    void Start () {
        failMenu.SetActive(false);
    }

	/// <summary>
	/// A Continue value of 0 offers the continue button. Any other value offers replay and resets
	/// Continue to 0, so the next failure offers continue again.
	/// </summary>
	void ContinueOrNo() {
		if (PlayerPrefs.GetInt ("Continue") == 0) {
			btnContinue.SetActive (true);
			btnReplay.SetActive (false);
		} else {
			btnContinue.SetActive (false);
			btnReplay.SetActive (true);
			PlayerPrefs.SetInt("Continue", 0);
		}
	}

	public void Show1(int score) {
		ContinueOrNo ();
		back.sprite = white;
		word1.text = "PASS";
		word2.text = "RAGE";
		sticker1.gameObject.SetActive (false);
		sticker2.gameObject.SetActive (false);
		sticker3.gameObject.SetActive (false);
		sticker4.gameObject.SetActive (false);
        failMenu.SetActive(true);
		lblScore.text = "Score " + score;
		lblRecord.gameObject.SetActive (false);
		// The record label shows only when the score strictly beats the stored best; a tie leaves
		// it hidden and the stored value unchanged.
		int best = PlayerPrefs.GetInt ("best", 0);
		if (score > best) {
			best = score;
			lblRecord.gameObject.SetActive (true);
			PlayerPrefs.SetInt ("best", best);
		}
	}

	public void Show2(int score) {
		ContinueOrNo ();
		back.sprite = white;
		word1.text = "BAD";
		word2.text = "WORK";
		sticker1.gameObject.SetActive (true);
		sticker2.gameObject.SetActive (false);
		sticker3.gameObject.SetActive (false);
		sticker4.gameObject.SetActive (false);
		failMenu.SetActive(true);
		lblScore.text = "Score " + score;
		lblRecord.gameObject.SetActive (false);
		int best = PlayerPrefs.GetInt ("best", 0);
		if (score > best) {
			best = score;
			lblRecord.gameObject.SetActive (true);
			PlayerPrefs.SetInt ("best", best);
		}
	}

	public void Show3(Person terrorist, int score) {
		ContinueOrNo ();
		back.sprite = red;
		word1.text = "PLANE";
		word2.text = "CRUSH";
		sticker1.gameObject.SetActive (false);
		sticker2.gameObject.SetActive (true);
		sticker3.gameObject.SetActive (true);
		sticker4.gameObject.SetActive (true);
		failMenu.SetActive(true);
		// The renderers are moved, not copied, so they leave the person and sit at the photo
		// slot's origin with reset scale and rotation. Adding 1000 to their sorting order puts
		// them over lower-ordered sprites in the same layer.
		SpriteRenderer[] sr = terrorist.GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < sr.Length; i++) {
			sr[i].transform.SetParent(placeForPhoto);
			sr[i].transform.localPosition = Vector3.zero;
			sr[i].transform.localScale = Vector3.one;
			sr[i].transform.localRotation = Quaternion.identity;
			sr[i].material = maskableMaterial;
			sr[i].sortingOrder += 1000;
		}
		lblScore.text = "Score " + score;
		lblRecord.gameObject.SetActive (false);
		int best = PlayerPrefs.GetInt ("best", 0);
		if (score > best) {
			best = score;
			lblRecord.gameObject.SetActive (true);
			PlayerPrefs.SetInt ("best", best);
		}
	}

    public void Hide()
    {
        failMenu.SetActive(false);
    }
}
