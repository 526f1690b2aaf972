/*
 * Runs the game loop: a spawner coroutine generates people and walks them along Transform waypoint
 * lists into a line, the front person stops at the second stop, and the player's Pass or Arrest
 * decides whether they leave or the game ends. DefineSigns picks the clothing signs that mark the
 * terrorist for a round, and NextIsTerrorist lets that terrorist into the spawn stream once per
 * sign set. A patience value rises while the front person waits and ends the game when it reaches
 * 1. Scene reloads carry state through the PlayerPrefs keys Restart, Continue, StoredScore and
 * StoredPassed, which Start and StartGame read back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoSingleton<GameController>
{
    public enum GameType
    {
        one,two
    }
    /// <summary>
    /// Selects the patience rule in Update and the scoring in Pass and Arrest; SwitchType toggles
    /// it.
    /// </summary>
    public GameType gameType = GameType.two;

    public int secondSign = 15;
    public int thirdSign = 30;

    /// <summary>
    /// Waypoints from the spawn to the line; its Count is also the line capacity, and the person at
    /// queue index k of at least 1 stands at node Count - k.
    /// </summary>
    public List<Transform> pathToFirstStop;
    public List<Transform> pathToSecondStop;
    public List<Transform> pathToExit1;
    public List<Transform> pathToExit2;
    /// <summary>
    /// Spots for angry people; each use consumes entry 0, so the list shrinks during play.
    /// </summary>
    public List<Transform> discontentPoints;
    /// <summary>
    /// The person standing at, or walking to, the second stop; Pass and Arrest act on it, and it is
    /// null while no one is assigned.
    /// </summary>
    Person personAtSecondStop;

    public Button btnPass;
    public Button btnArrest;

    public List<Sign> signs;
    public List<Image> signsIcons;
    public Sprite emptySign;

    public Transform startPos;

    public float imptSpeed = 5.0f;
    /// <summary>
    /// Read only by the GameType.one patience formula in Update.
    /// </summary>
    public float imptFactor = 25.0f;
    public float imptAccel = 8.0f;

    public RectTransform patience1Scale;
    public RectTransform patience2Scale;
    /// <summary>
    /// Kept in 0 to 1; reaching 1 in Update ends the game.
    /// </summary>
    float patience;

    /// <summary>
    /// Set when the front person reaches the second stop; patience only grows while this is true.
    /// </summary>
    bool personIsWaiting;

    public QueueIndicator indicator;
    /// <summary>
    /// Count of Enqueue minus Dequeue calls, kept apart from queue and shown by indicator.
    /// </summary>
    int queueCount;

    public PauseMenu pauseMenu;

    public Sprite angryMan;
    public Sprite angryWoman;

    public GameObject startMenu;
    public GameObject gameMenu;

    public bool gameStarted;

    public Tutorial tutorial;

    public AudioClip mainTheme;
    public AudioClip maleRage;
    public AudioClip femaleRage;
    public AudioClip planeCrush;
    public AudioClip throwSound;

    /// <summary>
    /// Static, so it survives scene reloads; Restart and Home show an interstitial on every fifth
    /// call.
    /// </summary>
    public static int restarted = 0;

    private void Start()
    {
        startMenu.SetActive(true);
        gameMenu.SetActive(false);
        AudioPlayer.Instance().Play(mainTheme, true, true, 0.2f);
        // Restart sets this key to 1 before reloading, so the reloaded scene skips the start menu
        // and begins play at once; Home sets it to 0.
        if (PlayerPrefs.GetInt("Restart", 0) == 1)
        {
            StartGame();
        }
    }

    /// <summary>
    /// Seconds the current front person has waited; only the GameType.one formula reads it.
    /// </summary>
    float time;

    public Animator guardian;

    public void StartTutorial()
    {
        PlayerPrefs.SetInt("Tutorial", 1);
        StartGame();
    }

    public void StartGame()
    {
        // _Continue sets this key, so only score and totalPassed come back from the stored keys;
        // other counters start at their defaults.
        if (PlayerPrefs.GetInt("Continue", 0) == 1)
        {
            score = PlayerPrefs.GetInt("StoredScore");
            totalPassed = PlayerPrefs.GetInt("StoredPassed");
            guardian.Play("GuardianStay");
        }
        // Signs are chosen before the terrorist is pregenerated, since DefineSigns supplies the
        // list and also arms NextIsTerrorist.
        PersonGenerator.Instance().PregenerateTerrorist(DefineSigns());
        // Both buttons stay disabled until ReachedDestination sees the first person arrive at the
        // second stop.
        btnPass.interactable = false;
        btnArrest.interactable = false;
        lblPassed.text = score.ToString();
        startMenu.SetActive(false);
        gameMenu.SetActive(true);
        gameStarted = true;

        // An unset key reads as 1, so the tutorial runs unless the key holds another value.
        if (PlayerPrefs.GetInt("Tutorial", 1) == 1)
        {
            tutorial.StartTutorial();
        }
        else
        {
            tutorial.FinishTutorial();
        }


        StartCoroutine(PersonSpawner());
    }

    /// <summary>
    /// Picks the clothing signs for the next terrorist, shows their icons and arms NextIsTerrorist.
    /// Signs are drawn at random from a copy of signs, each at most once; a sign with a non-empty
    /// group first gets its cloth rerolled from that group, which changes the shared Sign object. A
    /// draw is rejected if its cloth is null, repeats a cloth type already chosen, or conflicts
    /// with the sex, hair colour or season fixed by earlier picks, where any on either side
    /// matches. The list can be shorter than countOfSigns when the copy runs out.
    /// </summary>
    List<Sign> DefineSigns()
    {
        for (int i = 0; i < signsIcons.Count; i++)
        {
            signsIcons[i].sprite = emptySign;
        }

        List<Sign> list = new List<Sign>();
        // Grows with arrests: arested 0 to 3 gives 1, 4 to 15 gives 2, and 16 gives 3.
        int count = (int)(Mathf.Sqrt(arested) / 2) + 1;
        int countOfSigns = 1;
        if (totalPassed > secondSign)
        {
            countOfSigns = 2;
        }
        if (totalPassed > thirdSign)
        {
            countOfSigns = 3;
        }
        
            // Final count: count capped by the number of icon slots, so arested 16 with three
            // slots gives 3.
            countOfSigns = Mathf.Min(count, signsIcons.Count);

        // Constraints start open and are fixed by the first accepted cloth that names a concrete
        // value; a female-only first pick, for example, rejects later male-only clothes.
        Cloth.Sex sex = Cloth.Sex.any;
        Cloth.HairColor hairColour = Cloth.HairColor.any;
        Cloth.Season season = Cloth.Season.any;

        List<Sign> copySigns = new List<Sign>(signs);
        List<Cloth.Type> usedTypes = new List<Cloth.Type>();
        while (copySigns.Count > 0 && list.Count < countOfSigns)
        {
            Sign sign = null;
            
            while (copySigns.Count > 0 && sign == null)
            {
                int index = Random.Range(0, copySigns.Count);
                sign = copySigns[index];
                if (sign.group.Count > 0)
                {
                    sign.cloth = sign.group[Random.Range(0, sign.group.Count)];
                }
                copySigns.RemoveAt(index);
                Cloth cloth = sign.cloth;
                if (cloth == null)
                {
                    sign = null;
                    continue;
                }
                if (usedTypes.Contains(cloth.type))
                {
                    sign = null;
                    continue;
                }
                if (sex != Cloth.Sex.any)
                {
                    if (cloth.sex != Cloth.Sex.any)
                    {
                        if (cloth.sex != sex)
                        {
                            sign = null;
                            continue;
                        }
                    }
                }
                if (hairColour != Cloth.HairColor.any)
                {
                    if (cloth.hairColor != Cloth.HairColor.any)
                    {
                        if (cloth.hairColor != hairColour)
                        {
                            sign = null;
                            continue;
                        }
                    }
                }
                if (season != Cloth.Season.any)
                {
                    if (cloth.season != Cloth.Season.any)
                    {
                        if (cloth.season != season)
                        {
                            sign = null;
                            continue;
                        }
                    }
                }
                // Reached only by an accepted cloth, so constraints narrow from accepted picks
                // alone.
                if (sex == Cloth.Sex.any)
                {
                    if (cloth.sex != Cloth.Sex.any)
                    {
                        sex = cloth.sex;
                    }
                }
                if (season == Cloth.Season.any)
                {
                    if (cloth.season != Cloth.Season.any)
                    {
                        season = cloth.season;
                    }
                }
                if (hairColour == Cloth.HairColor.any)
                {
                    if (cloth.hairColor != Cloth.HairColor.any)
                    {
                        hairColour = cloth.hairColor;
                    }
                }
            }

            if (sign != null)
            {
                list.Add(sign);
                usedTypes.Add(sign.cloth.type);
            }
        }

        // Slot i shows the i-th chosen sign; slots past list.Count keep the empty sprite set
        // above.
        for (int i = 0; i < list.Count; i++)
        {
            signsIcons[i].sprite = list[i].icon;
        }

        // Lets NextIsTerrorist produce one terrorist for this sign set.
        waitingForNewTerrorist = true;
        return list;
    }

    /// <summary>
    /// Turns the line angry. The front person goes to the first discontent point; for each later
    /// queue slot a new angry person is generated at that slot's position and walks
    /// pathToSecondStop flagged discontented, so ReachedDestination sends it on to the next free
    /// point. count is read before the first point is consumed, so the front person plus
    /// replacements never exceed the points that existed at the start. One person is handled per
    /// frame, and queue[0] is read, so the queue must not be empty.
    /// </summary>
    public IEnumerator DiscontentAll()
    {
        int count = discontentPoints.Count;
        personAtSecondStop = null;
        {
            Person p = queue[0];
            p.AddToPath(discontentPoints[0], 10.0f);
            p.GoForeground(discontentPoints.Count);
            p.destroy = false;
            p.BecomeAngry(angryMan, angryWoman);
            p.ShowThink();
            discontentPoints.RemoveAt(0);
            yield return null;
        }
        for (int i = 1; i < queue.Count && i < count; i++)
        {
            Person p = PersonGenerator.Instance().Generate(null, Cloth.Sex.any);
            p.transform.position = queue[i].transform.position;
            p.discontented = true;
            List<Transform> c = new List<Transform>();
            for(int j = 0;j<pathToSecondStop.Count;j++)
            {
                c.Add(pathToSecondStop[j]);
            }
            List<float> speeds = new List<float>();
            for (int j = 0; j < c.Count; j++)
            {
                speeds.Add(10.0f);
            }
            p.AddToPath(c, speeds);
            p.BecomeAngry(angryMan, angryWoman);
            p.ShowThink();
            yield return null;
        }
    }

    /// <summary>
    /// Sends the front person, angry and showing ShowLightings, to discontent point 2, so at least
    /// three points must exist and the queue must not be empty.
    /// </summary>
    public void DiscontentOne()
    {
        personAtSecondStop = null;
        {
            Person p = queue[0];
            p.AddToPath(discontentPoints[2], 10.0f);
            p.GoForeground(discontentPoints.Count);
            p.destroy = false;
            p.BecomeAngry(angryMan, angryWoman);
            p.ShowLightings();
            discontentPoints.RemoveAt(0);
        }
    }

    /// <summary>
    /// Reloads the current scene; the Restart key makes Start call StartGame on load.
    /// </summary>
    public void Restart()
    {
        restarted++;
        if(restarted >= 5)
        {
            restarted = 0;
           AdsController.This.API_ShowInterstitial();
        }
        PlayerPrefs.SetInt("Restart", 1);
        // A restart starts a new game; _Continue sets the flag again after calling this.
        PlayerPrefs.SetInt("Continue", 0);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private void Update()
    {
        // Runs before the early returns, so the bars read empty whenever the game is not running,
        // is over, or is in the tutorial; otherwise it is overwritten later in the same frame.
        SetPatience(0.0f);
        if (!gameStarted)
        {
            return;
        }
        if (gameOver)
        {
            return;
        }
        // While a tutorial is referenced, patience never advances.
        if (tutorial != null)
        {
            return;
        }
        if (personIsWaiting)
        {
            if (gameType == GameType.one)
            {
                time += Time.deltaTime;
                // Patience rises with the wait t as 0.01 * ((imptSpeed + totalPassed / imptFactor)
                // * t + imptAccel * t * t / 2); with the defaults and totalPassed 0, t = 3 gives
                // 0.51 and t = 5 gives 1.25, clamped to 1. More passed people steepen the linear
                // term.
                patience = 0.01f * ((imptSpeed + totalPassed / imptFactor) * time + imptAccel * time * time / 2.0f);
            }
            else
            {
                // About three seconds from empty to full; Time.deltaTime is zero while paused, so
                // patience freezes then.
                patience += 0.333f * Time.deltaTime;
            }
        }
        if(patience > 1.0f)
        {
            patience = 1.0f;
        }
        SetPatience(patience);

        // gameOver makes later frames return early, so this fires once.
        if (patience >= 1.0f)
        {
            DiscontentOne();
            FailMenu.Instance().Show1(score);
            GameOver();
        }
    }

    /// <summary>
    /// Clamps to 0 to 1 and stretches both bars by moving their top anchor; a zero sizeDelta makes
    /// each rect match its anchors exactly.
    /// </summary>
    void SetPatience(float p)
    {
        if(p > 1.0f)
        {
            p = 1.0f;
        }
        if(p < 0.0f)
        {
            p = 0.0f;
        }
        patience1Scale.anchorMax = new Vector2(1.0f, p);
        patience1Scale.sizeDelta = Vector2.zero;
        patience2Scale.anchorMax = new Vector2(1.0f, p);
        patience2Scale.sizeDelta = Vector2.zero;
    }

    /// <summary>
    /// People in line, front first; queue[0] is the one at or heading to the second stop.
    /// </summary>
    List<Person> queue = new List<Person>();

    /// <summary>
    /// Spawns people until game over. It waits while the line is full, generates a terrorist when
    /// NextIsTerrorist allows, places the newcomer at startPos and sends it along the waypoints;
    /// outside the tutorial it then waits a random time, and inside it waits until the tutorial
    /// allows the next person.
    /// </summary>
    IEnumerator PersonSpawner()
    {
        while (true)
        {
            if (gameOver)
            {
                yield break;
            }
            if (gameType == GameType.one || gameType == GameType.two)
            {
                while (queue.Count == pathToFirstStop.Count)
                {
                    yield return null;
                }
            }
            else
            {
                if (queue.Count == pathToFirstStop.Count)
                {
                    yield break;
                }
            }
            Person p;
            if (NextIsTerrorist())
            {
                p = PersonGenerator.Instance().GenerateTerrorist();
            }
            else
            {
                if (tutorial == null)
                {
                    p = PersonGenerator.Instance().Generate(null, Cloth.Sex.any);
                }
                else
                {
                    p = PersonGenerator.Instance().Generate(null, tutorial.GetPersonSex());
                }
            }
            p.transform.position = startPos.position;
            // An empty line means this person walks straight through both paths and becomes the
            // one at the second stop.
            if (queue.Count == 0)
            {
                List<Transform> c1 = new List<Transform>();
                for(int i = 0;i<pathToFirstStop.Count;i++)
                {
                    c1.Add(pathToFirstStop[i]);
                }
                List<float> speeds = new List<float>();
                for (int i = 0; i < c1.Count; i++)
                {
                    speeds.Add(8.0f);
                }
                for (int i = 0; i < pathToSecondStop.Count; i++)
                {
                    c1.Add(pathToSecondStop[i]);
                }
                for (int i = 0; i < pathToSecondStop.Count; i++)
                {
                    speeds.Add(10.0f);
                }
                personAtSecondStop = p;
                queue.Add(p);
                p.GoTo(c1, speeds);
            }
            else
            {
                // Computed before the Add: with 5 first-stop nodes and 1 already in line, the
                // newcomer walks nodes 0 to 4; with 2 in line it stops at node 3, one node behind.
                int start = pathToFirstStop.Count - queue.Count + 1;
                List<Transform> c2 = new List<Transform>();
                for (int i = 0; i < start; i++)
                {
                    c2.Add(pathToFirstStop[i]);
                }
                queue.Add(p);
                List<float> speeds = new List<float>();
                for (int i = 0; i < c2.Count; i++)
                {
                    speeds.Add(8.0f);
                }
                p.GoTo(c2, speeds);
                p.enqueue = true;
            }
            p.gameObject.SetActive(true);
            if (tutorial == null)
            {
                // Shorter lines spawn faster and more passed people speed spawning up: 1 in line
                // and totalPassed 0 give part 0.55 and a 0.55 to 1.65 second wait, and totalPassed
                // 100 halves both bounds.
                float part = 1.0f - 0.9f / (1 + queue.Count);
                yield return new WaitForSeconds(Random.Range(part * 1.0f / (totalPassed / 100f + 1.0f), part * 3.0f / (totalPassed / 100f + 1.0f)));
            }
            else
            {
                // Stops waiting as soon as the tutorial reference is gone or it allows the next
                // person.
                while(tutorial != null && tutorial.WaitForNext())
                {
                    yield return null;
                }
            }
        }
    }

    public void GameOver()
    {
        gameOver = true;
    }

    bool gameOver;

    /// <summary>
    /// Discontented people are sent to the next free discontent point, consuming it, and lose the
    /// flag; if no point is left, only the flag is cleared. The person at the second stop unlocks
    /// Pass and Arrest and starts patience. After game over, a passed terrorist arriving here
    /// brings up the third failure screen, which is how passing a terrorist is reported once they
    /// finish walking out.
    /// </summary>
    public void ReachedDestination(Person p)
    {
        if (p.discontented)
        {
            if (discontentPoints.Count > 0)
            {
                p.AddToPath(discontentPoints[0], 10.0f);
                p.GoForeground(discontentPoints.Count);
                p.destroy = false;
                discontentPoints.RemoveAt(0);
            }
            p.discontented = false;
            return;
        }
        if (p == personAtSecondStop)
        {
            personIsWaiting = true;
            allowPass = true;
            btnPass.interactable = true;
            btnArrest.interactable = true;
            if (tutorial != null)
            {
                tutorial.NextAcion();
            }
        }
        if (gameOver)
        {
            if (p.passed)
            {
                if (p.isTerrorist)
                {
                    p.destroy = false;
                    FailMenu.Instance().Show3(p, score);
                    AudioPlayer.Instance().Play(planeCrush, false, false, 1.0f);
                }
            }
        }
    }

    /// <summary>
    /// When indicator.Set returns true the game ends: the line turns discontented and the first
    /// failure screen shows.
    /// </summary>
    public void Enqueue()
    {
        queueCount++;
        if (indicator.Set(queueCount))
        {
            GameOver();
            StartCoroutine(DiscontentAll());
            FailMenu.Instance().Show1(score);
        }
    }

    public void Dequeue()
    {
        queueCount--;
        indicator.Set(queueCount);
    }

    int arested;
    int totalPassed;

    int score;

    bool allowPass;

    public Text lblPassed;

    public Text lblStatus;
    
    /// <summary>
    /// Lets the person at the second stop through via pathToExit1; allowPass is only set once they
    /// have arrived, so early input is ignored.
    /// </summary>
    public void Pass()
    {
        if (gameOver)
        {
            return;
        }
        if (!allowPass)
        {
            return;
        }
        if (personAtSecondStop != null)
        {
            personAtSecondStop.passed = true;
            if (personAtSecondStop.isTerrorist)
            {
                lblStatus.text = "Wrong";
                lblStatus.color = Color.red;
                AudioPlayer.Instance().Play(throwSound, false, false, 1.0f);
                // No return here: the terrorist still walks out and the line still advances, and
                // ReachedDestination shows the failure when they arrive.
                GameOver();
            }
            else
            {
                lblStatus.text = "Right";
                lblStatus.color = Color.green;
                AudioPlayer.Instance().Play(throwSound, false, false, 1.0f);
            }
            {
                List<Transform> c = new List<Transform>();
                for (int i = 0; i < pathToExit1.Count; i++)
                {
                    c.Add(pathToExit1[i]);
                }
                List<float> speeds = new List<float>();
                for (int i = 0; i < c.Count; i++)
                {
                    speeds.Add(8.0f);
                }
                personAtSecondStop.GoTo(c, speeds);
                personAtSecondStop.GoForeground(0);
            }
            queue.RemoveAt(0);
            Dequeue();
            personAtSecondStop = null;
            // In GameType.one a decision made while patience is at most half gives 2 points,
            // otherwise 1; the tutorial scores nothing.
            if (gameType == GameType.one)
            {
                if (tutorial == null)
                {
                    if (patience <= 0.5)
                    {
                        score += 2;
                    }
                    else
                    {
                        score++;
                    }
                }
            }
            else
            {
                if (tutorial == null)
                {
                    score++;
                }
            }
            // Reset for the next person; patience stays still until ReachedDestination sets
            // personIsWaiting again.
            patience = 0.0f;
            time = 0.0f;
            personIsWaiting = false;
            allowPass = false;
            btnPass.interactable = false;
            btnArrest.interactable = false;

            // The new front person is assigned at once but only starts waiting on arrival. Each
            // person behind steps one node forward: with 5 nodes and 3 left in line, queue[1] goes
            // to node 4 and queue[2] to node 3.
            if (queue.Count > 0)
            {
                Person p = queue[0];
                {
                    List<Transform> c = new List<Transform>();
                    for (int i = 0; i < pathToSecondStop.Count; i++)
                    {
                        c.Add(pathToSecondStop[i]);
                    }
                    List<float> speeds = new List<float>();
                    for (int i = 0; i < c.Count; i++)
                    {
                        speeds.Add(10.0f);
                    }
                    p.AddToPath(c, speeds);
                }
                personAtSecondStop = p;
                int start = pathToFirstStop.Count;
                for (int i = 1; i < queue.Count; i++)
                {
                    queue[i].AddToPath(pathToFirstStop[start-i], 4.0f);
                }
            }
            // Tutorial decisions leave totalPassed, and with it spawn speed and GameType.one
            // patience, unchanged.
            if (tutorial == null)
            {
                totalPassed++;
            }
            lblPassed.text = score.ToString();
        }
    }

    /// <summary>
    /// Like Pass, but the person leaves via pathToExit2. Arresting the terrorist counts an arrest,
    /// draws new signs for a new terrorist and rerolls everyone behind the front; arresting anyone
    /// else ends the game at once.
    /// </summary>
    public void Arrest()
    {
        if (gameOver)
        {
            return;
        }
        if (!allowPass)
        {
            return;
        }
        if (personAtSecondStop != null)
        {
            if(personAtSecondStop.isTerrorist)
            {
                arested++;
                lblStatus.text = "Right";
                lblStatus.color = Color.green;
                AudioPlayer.Instance().Play(throwSound, false, false, 1.0f);
                // arested is incremented first, so the new sign count can grow.
                PersonGenerator.Instance().PregenerateTerrorist(DefineSigns());
                RegenerateQueue();
            }
            else
            {
                if (personAtSecondStop.sex == Person.Sex.male)
                {
                    AudioPlayer.Instance().Play(maleRage, false, false, 1.0f);
                }
                else
                {
                    AudioPlayer.Instance().Play(femaleRage, false, false, 1.0f);
                }
                lblStatus.text = "Wrong";
                lblStatus.color = Color.red;
                AudioPlayer.Instance().Play(throwSound, false, false, 1.0f);
                DiscontentOne();
                FailMenu.Instance().Show2(score);
                GameOver();
                // Returns before the line advances, unlike a wrong Pass.
                return;
            }

            {
                List<Transform> c = new List<Transform>();
                for (int i = 0; i < pathToExit2.Count; i++)
                {
                    c.Add(pathToExit2[i]);
                }
                List<float> speeds = new List<float>();
                for (int i = 0; i < c.Count; i++)
                {
                    speeds.Add(8.0f);
                }
                personAtSecondStop.GoTo(c, speeds);
                personAtSecondStop.GoForeground(0);
            }
            queue.RemoveAt(0);
            Dequeue();
            personAtSecondStop = null;
            if (gameType == GameType.one)
            {
                if (tutorial == null)
                {
                    if (patience <= 0.5)
                    {
                        score += 2;
                    }
                    else
                    {
                        score++;
                    }
                }
            }
            else
            {
                if (tutorial == null)
                {
                    score++;
                }
            }
            patience = 0.0f;
            time = 0.0f;
            personIsWaiting = false;
            allowPass = false;
            btnPass.interactable = false;
            btnArrest.interactable = false;

            if (queue.Count > 0)
            {
                Person p = queue[0];
                {
                    List<Transform> c = new List<Transform>();
                    for (int i = 0; i < pathToSecondStop.Count; i++)
                    {
                        c.Add(pathToSecondStop[i]);
                    }
                    List<float> speeds = new List<float>();
                    for (int i = 0; i < c.Count; i++)
                    {
                        speeds.Add(10.0f);
                    }
                    p.AddToPath(c, speeds);
                }
                personAtSecondStop = p;
                int start = pathToFirstStop.Count;
                for (int i = 1; i < queue.Count; i++)
                {
                    queue[i].AddToPath(pathToFirstStop[start-i], 4.0f);
                }
            }
            if (tutorial == null)
            {
                totalPassed++;
            }
            lblPassed.text = score.ToString();
        }
    }

    /// <summary>
    /// Clears each person behind the front and passes it back to PersonGenerator.Generate; the
    /// returned reference is not kept, so queue holds the same objects. These people were generated
    /// before the current signs were drawn.
    /// </summary>
    private void RegenerateQueue()
    {
        for (int i = 1; i < queue.Count; i++)
        {
            Person p = queue[i];
            p.Clear();
            p = PersonGenerator.Instance().Generate(p, Cloth.Sex.any);
        }
    }

    bool waitingForNewTerrorist;

    /// <summary>
    /// The tutorial decides while present. Otherwise each spawn has a 40% chance (0 to 39 out of 0
    /// to 99) once DefineSigns has armed the flag, and a hit disarms it, so at most one terrorist
    /// comes per sign set, on average at the 2.5th spawn.
    /// </summary>
    private bool NextIsTerrorist()
    {
        if (tutorial != null)
        {
            return tutorial.NextIsTerrorist();
        }
        if (!waitingForNewTerrorist)
        {
            return false;
        }
        if (Random.Range(0, 100) < 40)
        {
            waitingForNewTerrorist = false;
            return true;
        }
        return false;
    }

    public Text lblType;
    public void SwitchType()
    {
        if (gameType == GameType.one)
        {
            gameType = GameType.two;
        }
        else
        {
            gameType = GameType.one;
        }
        if (gameType == GameType.one)
        {
            lblType.text = "Type 1";
        }
        else
        {
            lblType.text = "Type 2";
        }
    }

    /// <summary>
    /// Toggled by Pause; timeScale 0 halts the deltaTime-based patience and the spawner's
    /// WaitForSeconds.
    /// </summary>
    bool paused;
    public void Pause()
    {
        paused = !paused;
        if (paused)
        {
            Time.timeScale = 0;
            pauseMenu.Show(score);
        }
        else
        {
            pauseMenu.Hide();
            Time.timeScale = 1.0f;
        }
    }

    /// <summary>
    /// Loads build index 1 with both flags cleared, so that load shows the start menu.
    /// </summary>
    public void Home()
    {
        restarted++;
        if (restarted >= 5)
        {
            restarted = 0;
            AdsController.This.API_ShowInterstitial();
        }
        PlayerPrefs.SetInt("Restart", 0);
        PlayerPrefs.SetInt("Continue", 0);
        SceneManager.LoadScene(1);
       
    }

    /// <summary>
    /// _Continue runs as the reward callback.
    /// </summary>
    public void Continue()
    {
        AdsController.This.API_ShowRewardedVideo(_Continue);
    }

    private void _Continue()
    {
        // Offsets the increment inside Restart, so continuing never counts toward the
        // interstitial.
        restarted--;
        PlayerPrefs.SetInt("StoredScore", score);
        PlayerPrefs.SetInt("StoredPassed", totalPassed);
        Restart();
        // Set after Restart, which clears it; the scene loads at the end of the frame.
        PlayerPrefs.SetInt("Continue", 1);
    }
}
