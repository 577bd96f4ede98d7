/*
 * Runs one shot at a time. A mouse press and release while the ball is idle is measured as a
 * flick, and Throw turns it into an impulse. Update then tracks the flight until the ball falls
 * below the basket or leaves the screen sideways. Collisions record rim and board contact, and a
 * downward trigger entry calls Goal, which updates combo, score, gold, stats, tip, time and match
 * progress. The per-shot flags are cleared by ResetBall after every shot, while broke lasts for a
 * whole game.
 */
using UnityEngine;

/// <summary>
/// The ball: a flick throws it at the basket shown, and a ball that drops through the rim scores.
/// </summary>
public class BallCtrl : MonoBehaviour
{
    /// <summary>
    /// Set by GameCtrl.LeftTime: throwing is allowed while time remains.
    /// </summary>
    public static bool bo_control;

    public GameObject GoldEF;

    /// <summary>
    /// A shot whose top rose this far above the basket is a high arc.
    /// </summary>
    const float HighArc = 4;

    Rigidbody rb;
    Vector3 startPos, downPos;
    /// <summary>
    /// ResetBall clears all of these but pressed and broke. broke is cleared only in OnGameStart,
    /// so BreakRecord runs at most once per game.
    /// </summary>
    bool pressed, flying, scored, touchRim, touchBoard, heavy, broke;
    /// <summary>
    /// topY is the highest y reached in the current flight, starting from the throw height; Goal
    /// compares it with the basket for the high-arc check.
    /// </summary>
    float topY;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        startPos = transform.position;
        // Subscribed in Awake and removed in OnDestroy, so the handlers stay attached while
        // OnGameOver keeps the ball inactive.
        GameManager.GameStart += OnGameStart;
        GameManager.GameOver += OnGameOver;
    }

    void OnDestroy()
    {
        GameManager.GameStart -= OnGameStart;
        GameManager.GameOver -= OnGameOver;
    }

    void OnEnable()
    {
        ResetBall();
    }

    void OnGameStart()
    {
        broke = false;
        // Drops a pending shrink timer from the Smaller skill and restores full size now, so a new
        // game never starts with a small ball.
        CancelInvoke("Restore");
        Restore();
        ResetBall();
    }

    void OnGameOver()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (flying)
        {
            topY = Mathf.Max(topY, transform.position.y);
            if (heavy)
            {
                // Adds one more gravity step each frame, on top of whatever the Rigidbody itself
                // applies, so a heavy ball drops faster.
                rb.velocity += Physics.gravity * Time.deltaTime;
            }
            // The shot ends once the ball drops below the basket or leaves the screen.
            if ((rb.velocity.y < 0 && transform.position.y < Basket().position.y - 1) || Mathf.Abs(transform.position.x) > 5)
            {
                // For example, with the basket's goal at y 3 the shot ends once the ball is
                // falling and below y 2.
                EndShot();
            }
            // Input is skipped while flying, so no new throw can start during a flight.
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            pressed = true;
            downPos = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0) && pressed)
        {
            pressed = false;
            // The drag is scaled by screen width: dragging 540 px up on a 1080 px wide screen
            // gives flick.y 0.5.
            Vector3 flick = (Input.mousePosition - downPos) / Screen.width;
            // The ball is thrown only while time remains, the game isn't paused and the drag went
            // upward; other releases are dropped.
            if (bo_control && Time.timeScale > 0 && flick.y > 0)
            {
                Throw(flick);
            }
        }
    }

    /// <summary>
    /// The flick's sideways part aims the ball; a longer flick up throws it a little higher.
    /// The impulse is sized for the default mass of 35, so a heavier ball flies slower.
    /// </summary>
    void Throw(Vector3 flick)
    {
        GameCtrl.bo_readtime = true;
        flying = true;
        topY = transform.position.y;
        // The body must be non-kinematic for the impulse to move it.
        rb.isKinematic = false;
        rb.mass = GMCtrl.Mass;
        rb.velocity = Vector3.zero;
        // The upward force is scaled by flick.y times 2, clamped to 0.9..1.2: flick.y 0.3 gives
        // 0.9, 0.5 gives 1.0 and 0.8 gives 1.2. The sideways part is not clamped.
        rb.AddForce(new Vector3(flick.x * GMCtrl.ForceX, GMCtrl.ForceY * Mathf.Clamp(flick.y * 2, 0.9f, 1.2f), 0) * 35, ForceMode.Impulse);
        AudioManager.Play(1);
    }

    void ResetBall()
    {
        flying = scored = touchRim = touchBoard = heavy = false;
        // Kinematic keeps the ball still at its spawn point until the next throw.
        rb.isKinematic = true;
        rb.velocity = Vector3.zero;
        transform.position = startPos;
    }

    /// <summary>
    /// A miss breaks the combo; after a goal the next shot goes at the other basket.
    /// </summary>
    void EndShot()
    {
        if (!scored)
        {
            // Going through the Rate setter also notifies GameDataManager.
            GameManager.Rate = 0;
        }
        else
        {
            GameCtrl.instance.CurrentDirection = -GameCtrl.instance.CurrentDirection;
        }
        ResetBall();
    }

    void Restore()
    {
        transform.localScale = Vector3.one;
    }

    static Transform Basket()
    {
        // Maps direction -1 to basket 0 and +1 to basket 1. This works only while CurrentDirection
        // is ±1.
        return GameCtrl.instance.Backboard[(GameCtrl.instance.CurrentDirection + 1) / 2].Goal;
    }

    static bool Fire()
    {
        // Random.Range with ints excludes 100, so this draws 0..99: a chance of 100 always fires
        // and 0 never does.
        return Random.Range(0, 100) < GameManager.SkillChance;
    }

    void OnCollisionEnter(Collision other)
    {
        if (!flying)
        {
            return;
        }
        if (other.gameObject.GetComponent<Rim>() != null)
        {
            touchRim = true;
            return;
        }
        // Any non-rim collider counts as the board.
        touchBoard = true;
        // Heavy: the ball falls faster after a board hit, and at its chance scores at once.
        if (GameManager.CurrentSkill == GameManager.BallSkill.Heavy && !heavy)
        {
            heavy = true;
            GameCtrl.instance.ShowSkill(GameManager.BallSkill.Heavy);
            // Goal sets scored, so the trigger below can't score this shot a second time.
            if (!scored && Fire())
            {
                Goal();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only a ball moving downward scores, so one rising through the trigger from below
        // doesn't.
        if (flying && !scored && rb.velocity.y < 0)
        {
            Goal();
        }
    }

    void Goal()
    {
        scored = true;
        GameCtrl game = GameCtrl.instance;
        Transform basket = Basket();
        GameManager.BallSkill skill = GameManager.CurrentSkill;
        bool swish = !touchRim && !touchBoard;
        bool high = topY - basket.position.y > HighArc;
        bool buzzer = game.LeftTime <= 0;

        GameManager.Rate++;
        // Points equal the new streak: the third goal in a row scores 3, or 6 if DoubleScore
        // fires.
        int points = GameManager.Rate;
        if ((skill == GameManager.BallSkill.DoubleScore || skill == GameManager.BallSkill.TripleScore) && Fire())
        {
            points *= skill == GameManager.BallSkill.DoubleScore ? 2 : 3;
            game.ShowSkill(skill);
        }
        GameManager.CurrentScore += points;

        int gold = 1;
        if ((skill == GameManager.BallSkill.DoubleGold || skill == GameManager.BallSkill.TripleGold) && Fire())
        {
            gold *= skill == GameManager.BallSkill.DoubleGold ? 2 : 3;
            game.ShowSkill(skill);
        }
        GameManager.Gold += gold;
        GameManager.RewardGold += gold;
        Instantiate(GoldEF, basket.position, Quaternion.identity).SetActive(true);
        if (GameManager.ShakePhone)
        {
            Handheld.Vibrate();
        }

        DataCtrl.AddData("GoalNum");
        if (swish)
        {
            DataCtrl.AddData("Good0");
        }
        if (touchBoard)
        {
            DataCtrl.AddData("Good1");
        }
        if (high)
        {
            DataCtrl.AddData("Good2");
        }
        if (buzzer)
        {
            DataCtrl.AddData("Good3");
        }
        if (!GameCtrl.bo_match)
        {
            // The best streak is saved outside matches only, under two keys holding the same
            // value.
            PlayerPrefs.SetInt("MaxRate", Mathf.Max(PlayerPrefs.GetInt("MaxRate", 0), GameManager.Rate));
            PlayerPrefs.SetInt("AMaxRate", Mathf.Max(PlayerPrefs.GetInt("AMaxRate", 0), GameManager.Rate));
        }

        // Only one tip shows, chosen in the order buzzer, high arc, bank, swish, plain. A high
        // shot that hit the board shows the high-arc tip.
        string tip = buzzer ? "压哨球！" : high ? "高弧度球！" : touchBoard ? "擦板球！" : swish ? "空心球！" : "好球！";
        game.SetTip(LanguageManager.Translate(tip));
        GameCtrl.GetScore();
        AudioManager.Play(3);

        if (GameManager.Mode == 0)
        {
            // Arcade mode resets the clock to StartTime minus 0.04 per point, never below 3. A
            // score of 50 takes 2 seconds off.
            game.LeftTime = Mathf.Max(3, GameCtrl.StartTime - GameManager.CurrentScore * 0.04f);
            if (buzzer)
            {
                Time.timeScale = 1;
            }
        }
        if (skill == GameManager.BallSkill.AddTime && Fire())
        {
            // This runs after the reset above, so the 5 extra seconds are added to the reset
            // value.
            game.LeftTime += 5;
            game.ShowSkill(skill);
        }
        if (skill == GameManager.BallSkill.Smaller && swish)
        {
            transform.localScale = Vector3.one * 0.75f;
            CancelInvoke("Restore");
            // Another swish cancels the pending Restore and restarts the 10-second timer.
            Invoke("Restore", 10);
            game.ShowSkill(skill);
        }

        // The record is kept outside matches only.
        if (!GameCtrl.bo_match && GameManager.CurrentScore > GameManager.Record)
        {
            GameManager.Record = GameManager.CurrentScore;
            if (!broke)
            {
                broke = true;
                game.BreakRecord();
            }
        }
        if (GameCtrl.bo_match)
        {
            Progress(swish, touchBoard, high, buzzer);
        }
    }

    /// <summary>
    /// Match progress by the level's goal type; reaching the target wins the level.
    /// </summary>
    static void Progress(bool swish, bool bank, bool high, bool buzzer)
    {
        switch (MatchCtrl.GT)
        {
            case MatchCtrl.GameType.游戏得分:
                // The score goal copies the total and the streak goal keeps the best streak. The
                // other goals count matching shots; misses never reach here.
                GameCtrl.Progress = GameManager.CurrentScore;
                break;
            case MatchCtrl.GameType.总投中数:
                GameCtrl.Progress++;
                break;
            case MatchCtrl.GameType.最高连中:
                GameCtrl.Progress = Mathf.Max(GameCtrl.Progress, GameManager.Rate);
                break;
            case MatchCtrl.GameType.擦板球:
                if (bank) GameCtrl.Progress++;
                break;
            case MatchCtrl.GameType.空心球:
                if (swish) GameCtrl.Progress++;
                break;
            case MatchCtrl.GameType.高弧度球:
                if (high) GameCtrl.Progress++;
                break;
            case MatchCtrl.GameType.压哨球:
                if (buzzer) GameCtrl.Progress++;
                break;
        }
    }
}
