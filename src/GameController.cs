/*
 * Runs a side-scrolling run: it starts with a tutorial on first play or goes straight into stages,
 * spawns waves of enemies, platforms, coins and pickups ahead of the camera, and turns kills and
 * pickups into score, effects and mission progress. The Level coroutine drives play: each pass
 * asks CreateEnemy for a wave sized from the level, waits a time scaled by speed, then ticks the
 * item countdowns. Every spawned object and effect goes through two pools, poolObjects and
 * poolEffs, where an inactive clone with the prefab's name is reused before a new one is made.
 * Update adds score and distance from speed and the combo multiplier, while Die and ReSume stop
 * and restore that speed around the revive and game-over panels. Other scripts reach this
 * controller through the static instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{

    public GameObject[] listEff;
    public GameObject[] bg;

    public MissionCTL m;

    public UIControler ui;

    public Challenge challenge;

    public GameOver gameover;

    public GameObject message;

    #region goThanhan
    public GameObject combo;

    public GameObject[] enemy;
    public GameObject onewayPlatform;
    public GameObject onewayPlatform2;
    public GameObject coinObj;
    public GameObject[] coins;
    public GameObject[] effEnemy1;
    public GameObject[] effEnemy2;
    public GameObject[] effEnemy3;
    public GameObject[] effEnemy4;

    public GameObject[] effEnemyMoto;

    public GameObject[] effEnemy6;
    public GameObject effRocket;
    public GameObject effGas;
    public GameObject effChain;
    public GameObject effHeli;

    /// <summary>
    /// Stage number, starting at 1; it picks the background, caps the enemy types in a wave and
    /// adds 10% per stage to the score multiplier.
    /// </summary>
    private int level = 1;
    public float speed;
    public int coin;
    public int gem;

    public float score;
    public float distance;

    /// <summary>
    /// Combo multiplier: 1 normally, 2 to 5 while a combo pickup's timer runs, and back to 1 in
    /// Update once timeCombo runs out.
    /// </summary>
    private float multiscore = 1f;
    #endregion

    public GameObject gun1;
    public GameObject gun2;
    public GameObject gun3;
    public GameObject prefabCharacter;

    public GameObject itemHealth;
    public GameObject itemMotor;
    public GameObject itemTank;
    public GameObject itemCoper;
    public GameObject itemCharacters;
    public GameObject itemCombo;
    public GameObject itemPower;
    public GameObject itemCoin;

    public GameObject effHealth;
    public GameObject effMotor;
    public GameObject effGun;
    public GameObject effScore;

    /// <summary>
    /// Static flag that Level sets once half of a stage's time has passed; it is reset only when
    /// Level begins, so it stays true for every later stage.
    /// </summary>
    public static bool hardLV;

    //Tutorial
    private bool tutorial = false;
    public GameObject hand;

    public LightColor l;

    /// <summary>
    /// Seconds left on the current combo; CreateEnemy also checks it so that a combo pickup is not
    /// offered while one is running.
    /// </summary>
    private float timeCombo;

    // Use this for initialization
    void Awake()
    {
        // Set before anything else so that enemies and pickups calling back through
        // GameController.instance find this object.
        instance = this;
        m.Load();
        // Pushes mission progress to storage every 5 seconds, starting 5 seconds after load,
        // through SaveMission.
        InvokeRepeating("SaveMission", 5f, 5f);

        // The "tutorial" key is written only when the tutorial finishes, so a player who quits
        // partway through sees it again next time.
        if (!PlayerPrefs.HasKey("tutorial"))
        {
            tutorial = true;
        }
    }

    public bool istutorial { get; set; }
    public bool tutorialJump { get; set; }
    public bool tutorialDoubleJump { get; set; }
    public bool tutorialAttackEnemy { get; set; }
    public bool tutorialAttackItem { get; set; }

    public bool tutorialAttackEnemy2 { get; set; }

    void Start()
    {

        // Deactivates whatever the pools already hold, so that nothing pre-placed in them shows
        // before it is spawned.
        foreach (GameObject _obj in poolObjects)
        {
            _obj.SetActive(false);
        }

        foreach (GameObject _eff in poolEffs)
        {
            _eff.SetActive(false);
        }

        // Only one of the two coroutines starts here; Tutorial starts Level itself once it is
        // done.
        if (tutorial) { StartCoroutine(Tutorial()); }
        else { StartCoroutine(Level()); }
    }

    IEnumerator Tutorial()
    {
        // While this is true, Update adds no score or distance and runs no combo timer.
        istutorial = true;

        yield return new WaitForSeconds(2f);

        ui.txtTutorial.text = "Tap to jump";
        hand.SetActive(true);
        hand.transform.localPosition = new Vector3(0, -1f, 0);

        yield return new WaitForSeconds(1f);

        // Waits frame by frame until the player's input code sets tutorialJump.
        while (!tutorialJump)
        {
            yield return null;
        }

        hand.SetActive(false);
        ui.txtTutorial.text = string.Empty;

        yield return new WaitForSeconds(1f);

        ui.txtTutorial.text = "Tap tap to double jump";
        hand.SetActive(true);
        hand.transform.localPosition = new Vector3(0, -1f, 0);

        yield return new WaitForSeconds(1f);

        while (!tutorialDoubleJump)
        {
            yield return null;
        }

        hand.SetActive(false);
        ui.txtTutorial.text = string.Empty;

        yield return new WaitForSeconds(1f);

        ui.txtTutorial.text = "Tap to attack enemy";
        hand.SetActive(true);
        hand.transform.localPosition = new Vector3(7.5f, -4f, 0);

        yield return new WaitForSeconds(1f);

        // Spawns a fresh enemy 10 units ahead of the camera every 3 seconds until one is killed;
        // the check after the wait leaves the loop without spawning another.
        while (!tutorialAttackEnemy)
        {
            CreateObject(enemy[0], MainCamera.position + new Vector3(10, -2.5f));

            yield return new WaitForSeconds(3f);

            if (tutorialAttackEnemy)
            {
                break;
            }
        }

        hand.SetActive(false);
        ui.txtTutorial.text = string.Empty;

        yield return new WaitForSeconds(1f);

        ui.txtTutorial.text = "Jump & attack";

        yield return new WaitForSeconds(1f);

        // Same pattern with a health pickup, whose collection in DestroyObject sets
        // tutorialAttackItem.
        while (!tutorialAttackItem)
        {
            CreateObject(itemHealth, MainCamera.position + Vector3.right * 10);

            yield return new WaitForSeconds(3f);

            if (tutorialAttackItem)
            {
                break;
            }
        }

        yield return new WaitForSeconds(1f);

        ui.txtTutorial.text = "Complete tutorial";

        yield return new WaitForSeconds(1f);

        ui.txtTutorial.text = "Start game";

        yield return new WaitForSeconds(1f);

        ui.txtTutorial.text = string.Empty;

        istutorial = false;

        // Stored before Level starts, so later sessions skip the tutorial.
        PlayerPrefs.SetInt("tutorial", 1);

        StartCoroutine(Level());
    }

    void Update()
    {
        // Scoring pauses while the player is dead or in the tutorial, so the revive panel time
        // adds nothing.
        if (Player.instance.health > 0 && !istutorial)
        {
            if (timeCombo > 0)
            {
                timeCombo -= Time.deltaTime;
                combo.transform.GetChild(0).GetComponent<Text>().text = "X" + multiscore.ToString();

                // The bar fill is the remaining fraction of the combo time; for example, with 3 of
                // 6 seconds left it is 0.5.
                combo.transform.GetChild(2).GetComponent<Image>().fillAmount = timeCombo / Player.hero.GetValueCombo();
            }
            else
            {
                multiscore = 1f;
                combo.SetActive(false);
            }

            // At speed 6 and a multiplier of 1 this adds 100 points and 10 distance units per
            // second, and both scale linearly with speed.
            score += Time.deltaTime * 100f * MultiScore() * speed / 6f;
            distance += Time.deltaTime * 10f * speed / 6f;

            // Mission progress is pushed only every 100th frame, and what is passed is the run's
            // running total.
            if (Time.frameCount % 100 == 0)
            {
                MissionCTL.Current.AddValue(EMission.SCORE, (int)score);
                MissionCTL.Current.AddValue(EMission.RUN, (int)distance);
            }
        }
    }

    float MultiScore()
    {
        // Product of the hero's score bonus, a 10% step per stage and the combo; for example,
        // bonus 0.2, level 3 and combo x2 give 1.2 * 1.2 * 2 = 2.88.
        return (1f + Player.hero.GetBonusScore()) * (1f + (level - 1) * 0.1f) * multiscore;
    }

    /// <summary>
    /// Speed saved when the player dies; ReSume puts it back.
    /// </summary>
    float speedBeforeDeath;
    /// <summary>
    /// Number of deaths in this run; only the first one offers a revive.
    /// </summary>
    int revive = 0;

    #region Die

    public void Die()
    {
        // A second Die call while already stopped would otherwise store 0 and leave the run stuck
        // at speed 0 after a revive.
        if (speed != 0)
        {
            speedBeforeDeath = speed;
        }

        StartCoroutine(DieAM());
    }

    IEnumerator DieAM()
    {
        // Slows the run at 3 units per second, so from speed 6 it halts in about 2 seconds, before
        // any panel shows.
        while (speed > 0)
        {
            speed -= Time.deltaTime * 3f;
            yield return null;
        }

        speed = 0;

        // The first death opens the revive panel animation and every later death goes straight to
        // the game-over panel.
        if (revive == 0)
        {
            ui.panelRevive.GetComponent<Animation>().Play("ReiveOpen");
        }
        else
        {
            ui.panelGameover.SetActive(true);
        }

        revive++;
    }

    /// <summary>
    /// Clears every active pooled object and effect, so the revived player restarts on an empty
    /// screen, then restores the speed from before death.
    /// </summary>
    public void ReSume()
    {
        foreach (GameObject _obj in poolObjects)
        {
            if (_obj.activeSelf)
            {
                _obj.SetActive(false);

            }
        }

        foreach (GameObject _eff in poolEffs)
        {
            if (_eff.activeSelf)
            {
                _eff.SetActive(false);
            }
        }

        speed = speedBeforeDeath;
    }

    #endregion

    int countEnemyKill;

    #region Level

    IEnumerator Level()
    {
        // Declared outside the stage loop, so the boost cut below happens once per run, in the
        // first stage only.
        int checkboost = 0;

        hardLV = false;
        // The first stage lasts 60 seconds and each next one 10 seconds longer.
        float startime = 60f;
        while (true)
        {
            float timeStage = startime;
            foreach (GameObject obj in bg)
            {
                obj.SetActive(false);
            }
            // Backgrounds cycle with the stage; for example, with 3 backgrounds stage 4 shows
            // bg[0] again.
            bg[(level - 1) % bg.Length].SetActive(true);

            yield return new WaitForSeconds(0.5f);

            ui.panelNextStage.SetActive(false);
            while (timeStage >= 0)
            {
                if (timeStage <= startime / 2f)
                {
                    hardLV = true;
                }

                // At half time, clears the power boost or, failing that, the motor boost, so at
                // most one boost flag is turned off.
                if (checkboost == 0 && timeStage < startime / 2f)
                {
                    if (Player.instance.boostPower)
                    {
                        Player.instance.boostPower = false;
                    }
                    else if (Player.instance.boostMotor)
                    {
                        Player.instance.boostMotor = false;
                    }

                    checkboost++;
                }

                // Holds the wave loop while the player is dead, so no enemies spawn behind the
                // revive or game-over panel.
                while (Player.instance.health <= 0) { yield return null; }

                // With integer division the middle term works out to 0 for every timeStage the
                // loop admits, so count is level - 1 or level before the bonus; for example, level
                // 3 gives 2 or 3.
                int count = level + ((int)startime - (int)timeStage) / (int)startime / 2 + Random.Range(0, 2) - 1;

                // Riding a vehicle or having power makes waves two enemies larger.
                if (Player.instance.isPower || Player.instance.isTank || Player.instance.isCopter || Player.instance.isMotor)
                { count += 2; }

                count = Mathf.Clamp(count, 1, 8);

                CreateEnemy(level, count);

                // The wave's length in seconds at base speed; for count 3 it is 13 / 6 + 1.5,
                // about 3.67 s, and it is charged against the stage time before scaling.
                float time = (4 + count * 3) / 6f + 1.5f;
                timeStage -= time;

                // Speed 6 is the base rate; at speed 12 the wait is halved, so waves come as fast
                // as the ground scrolls by.
                timescaleLevel = speed / 6f;

                time /= timescaleLevel;
                yield return new WaitForSeconds(time);

                // Countdowns advance by the real seconds waited, not the stage time charged.
                UpdateCountDown(time);
            }

            yield return new WaitForSeconds(2f);

            // Any motor boost still on ends at the close of every stage.
            if (Player.instance.boostMotor)
            {
                Player.instance.boostMotor = false;
            }

            while (Player.instance.health <= 0) { yield return null; }

            ui.panelNextStage.SetActive(true);
            ui.panelNextStage.GetComponent<Animator>().SetTrigger("nextstage");

            yield return new WaitForSeconds(1.5f);

            level++;

            // Stage lengths run 60, 70, 80 seconds and so on.
            startime += 10f;
        }
    }

    /// <summary>
    /// Returns an inactive clone whose name equals the prefab's, otherwise a new clone; the result
    /// is not activated here.
    /// </summary>
    GameObject GetPoolObject(GameObject _obj)
    {
        foreach (GameObject pooled in poolObjects)
        {
            if (!pooled.activeSelf && pooled.name == _obj.name)
            {
                return pooled;
            }
        }

        return CreateNewObject(_obj);
    }

    void CreateObject(GameObject _obj, Vector3 _pos)
    {
        GameObject pooled = GetPoolObject(_obj);
        pooled.transform.position = _pos;
        pooled.SetActive(true);
    }

    /// <summary>
    /// Drops an object from the pool, so it is no longer reused, cleared by ReSume or searched by
    /// GetNearestEnemy.
    /// </summary>
    public void RemovePoolObject(GameObject obj)
    {
        poolObjects.Remove(obj);
    }

    GameObject CreateNewObject(GameObject obj)
    {
        GameObject _obj = Instantiate(obj);
        // The clone keeps the prefab's name without the "(Clone)" suffix, which both the pool
        // lookup and the name checks in DestroyObject rely on.
        _obj.name = obj.name;
        // Clones of enemy[7] are left active at creation; every other clone starts inactive until
        // CreateObject places it.
        if (obj != enemy[7]) { _obj.SetActive(false); }
        poolObjects.Add(_obj);
        // Parented to this controller with local values kept, so the clone's world position is set
        // later by the caller.
        _obj.transform.SetParent(transform, false);
        return _obj;
    }

    /// <summary>
    /// Returns the nearest active "Enemy"-tagged object at or ahead of origin on the x axis only;
    /// the first pick must be within range, and later picks are closer still, so the result stays
    /// within range.
    /// </summary>
    public GameObject GetNearestEnemy(Vector3 origin, float range)
    {
        GameObject near = null;
        foreach (GameObject _obj in poolObjects)
        {
            if (_obj.activeSelf && _obj.tag == "Enemy")
            {
                if (_obj.transform.position.x - origin.x >= 0)
                {
                    if (near == null)
                    {
                        if (_obj.transform.position.x - origin.x <= range)
                        {
                            near = _obj;
                        }
                    }
                    else
                    {
                        if (_obj.transform.position.x - origin.x < near.transform.position.x - origin.x)
                        {
                            near = _obj;
                        }
                    }
                }

            }
        }

        return near;
    }

    /// <summary>
    /// Same reuse-by-name scheme as GetPoolObject, but for the effects pool.
    /// </summary>
    GameObject GetPoolEff(GameObject _eff)
    {
        foreach (GameObject pooled in poolEffs)
        {
            if (!pooled.activeSelf && pooled.name == _eff.name)
            {
                return pooled;
            }
        }

        return CreateNewEff(_eff);
    }

    GameObject CreateEff(GameObject _obj, Vector3 _pos)
    {
        GameObject _eff = GetPoolEff(_obj);
        _eff.transform.position = _pos;
        _eff.SetActive(true);
        return _eff;
    }

    GameObject CreateNewEff(GameObject eff)
    {
        GameObject _eff = Instantiate(eff);
        _eff.name = eff.name;
        _eff.SetActive(false);
        poolEffs.Add(_eff);
        _eff.transform.SetParent(transform, false);
        return _eff;
    }

    /// <summary>
    /// Lays out one wave starting 10 units ahead of the camera: ground slots every 2 units, up to
    /// two one-way platforms with their own slots, enemies on random slots, a chance of one pickup,
    /// and coin groups on runs of three free slots.
    /// </summary>
    void CreateEnemy(int level, int count)
    {
        Vector3 point = MainCamera.position + Vector3.right * 10;
        count = Mathf.Clamp(count, 1, 8);

        // For count 3 this gives 13, so ground slots run at x = 0, 2, ..., 12, which is 7 slots.
        int platCount = 4 + count * 3;
        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i <= platCount; i += 2)
        {
            points.Add(new Vector3(i, -2.5f));
        }

        // Integer range with exclusive top: for count 3 it draws 2 to 5, which gives 0 or 1
        // platform, and the most is 2 platforms.
        int numplatform = Mathf.Min(Random.Range(count - 1, count + 3) / 3, 2);
        if (numplatform == 1)
        {
            if (Random.Range(0, 2) == 0)
            {
                float Y = Random.Range(0f, 2f);
                // Even x from 2 up to platCount - 2; for platCount 13 it is 2 to 10.
                float X = Random.Range(1, platCount / 2) * 2;
                CreateObject(onewayPlatform, point + Vector3.up * Y + Vector3.right * X);
                // A short platform adds two slots 1 unit either side of its centre, and a long one
                // adds three slots 2 units apart.
                points.Add(new Vector3(X - 1, Y));
                points.Add(new Vector3(X + 1, Y));
            }
            else
            {
                float Y = Random.Range(0f, 2f);
                float X = Random.Range(1, platCount / 2) * 2;
                CreateObject(onewayPlatform2, point + Vector3.up * Y + Vector3.right * X);
                points.Add(new Vector3(X - 2, Y));
                points.Add(new Vector3(X, Y));
                points.Add(new Vector3(X + 2, Y));
            }
        }
        else if (numplatform == 2)
        {
            if (Random.Range(0, 2) == 0)
            {
                float Y = Random.Range(0f, 2f);
                // With two platforms the first stays in the first half and the second in the
                // second half; for count 8, platCount 28, they fall at x 2 to 10 and 16 to 26.
                float X = Random.Range(1, platCount / 2 / 2 - 1) * 2;
                CreateObject(onewayPlatform, point + Vector3.up * Y + Vector3.right * X);
                points.Add(new Vector3(X - 1, Y));
                points.Add(new Vector3(X + 1, Y));
            }
            else
            {
                float Y = Random.Range(0f, 2f);
                float X = Random.Range(1, platCount / 2 / 2 - 1) * 2;
                CreateObject(onewayPlatform2, point + Vector3.up * Y + Vector3.right * X);
                points.Add(new Vector3(X - 2, Y));
                points.Add(new Vector3(X, Y));
                points.Add(new Vector3(X + 2, Y));
            }

            if (Random.Range(0, 2) == 0)
            {
                float Y = Random.Range(0f, 2f);
                float X = Random.Range(platCount / 2 / 2 + 1, platCount / 2) * 2;
                CreateObject(onewayPlatform, point + Vector3.up * Y + Vector3.right * X);
                points.Add(new Vector3(X - 1, Y));
                points.Add(new Vector3(X + 1, Y));
            }
            else
            {
                float Y = Random.Range(0f, 2f);
                float X = Random.Range(platCount / 2 / 2 + 1, platCount / 2) * 2;
                CreateObject(onewayPlatform2, point + Vector3.up * Y + Vector3.right * X);
                points.Add(new Vector3(X - 2, Y));
                points.Add(new Vector3(X, Y));
                points.Add(new Vector3(X + 2, Y));
            }
        }

        // Stage 1 picks from the first five enemy types, and each later stage adds one more up to
        // the length of the array.
        int numberEnemy = Mathf.Min(level + 4, enemy.Length);
        List<int> typeEnemy = new List<int>();
        for (int i = 0; i < numberEnemy; i++)
        {
            typeEnemy.Add(i);
        }

        while (count > 0)
        {
            int p = Random.Range(0, points.Count);
            int t = typeEnemy[Random.Range(0, typeEnemy.Count)];
            // Each type is taken out after use, so a wave has at most one enemy of any type.
            typeEnemy.Remove(t);
            // Type 8 sits 2.5 units above the spawn point at a random x and takes no slot.
            if (t == 8)
            {
                CreateObject(enemy[t], point + Vector3.up * 2.5f + Vector3.right * Random.Range(0, platCount));
            }
            else
            {
                // Types 6 and 7 are placed only on ground slots (y = -2.5), and the roll repeats
                // until one is found.
                if (t == 7 || t == 6)
                {
                    while (points[p].y != -2.5f) { p = Random.Range(0, points.Count); }
                }
                CreateObject(enemy[t], point + points[p]);
                // The used slot is removed, so no two enemies share one and coins later skip it.
                points.RemoveAt(p);
            }
            count--;
        }

        // One wave in three gets a pickup; Random.Range(0, 12) gives 0 to 11, and 2 has no case,
        // so it gives a coin through default.
        if (Random.Range(0, 3) == 0)
        {
            int i = Random.Range(0, 12);
            switch (i)
            {
                case 0:
                    if (Player.gun1.unlock && countDownGun1 <= 0)
                    { CreateObject(gun1, point); }
                    break;
                case 1:
                    if (Player.gun2.unlock && countDownGun2 <= 0)
                    { CreateObject(gun2, point); }
                    break;
                case 3:
                    if (Player.gun3.unlock && countDownGun3 <= 0)
                    { CreateObject(gun3, point); }
                    break;
                case 4:
                    CreateObject(itemHealth, point);
                    break;
                case 5:
                    // Vehicles and power are gated by hero level and offered only when no other
                    // boost is active, which checkBoost tests.
                    if (Player.hero.lv >= 5 && checkBoost())
                    { CreateObject(itemMotor, point); }
                    break;
                case 6:
                    if (Player.hero.lv >= 10 && checkBoost())
                    { CreateObject(itemTank, point); }
                    break;
                case 7:
                    if (Player.hero.lv >= 15)
                    { CreateObject(itemCoper, point); }
                    else
                    {
                        CreateObject(itemCoin, point);
                    }
                    break;
                case 8:
                    if (timeCombo <= 0) { CreateObject(itemCombo, point); }
                    else { CreateObject(itemCoin, point); }
                    break;
                case 9:
                    if (checkBoost()) { CreateObject(itemPower, point); }
                    break;
                case 10:
                case 11:
                    // Character pickups appear until the challenge is complete, and after that
                    // they give a coin instead.
                    if (!challenge.CheckComplete()) { CreateObject(itemCharacters, point); }
                    else { CreateObject(itemCoin, point); }
                    break;
                default:
                    CreateObject(itemCoin, point);
                    break;
            }
        }

        // Scans from the back for three slots at the same height exactly 2 units apart; 7 times in
        // 10 a random coin group takes the middle one and all three are removed.
        for (int i = points.Count - 2; i >= 1 && points.Count >= 3; i--)
        {
            if (points[i].y == points[i + 1].y && points[i].y == points[i - 1].y)
            {
                if (points[i].x == points[i - 1].x + 2 && points[i].x == points[i + 1].x - 2)
                {
                    if (Random.Range(0, 10) > 2)
                    {
                        GameObject goCoin = GetPoolObject(coins[Random.Range(0, coins.Length)]);
                        goCoin.transform.position = points[i] + point;
                        goCoin.SetActive(true);
                        // Turns every child back on, so a reused group shows all its coins.
                        for (int index = 0; index < goCoin.transform.childCount; index++)
                        {
                            goCoin.transform.GetChild(index).gameObject.SetActive(true);
                        }
                        points.RemoveAt(i + 1);
                        points.RemoveAt(i);
                        points.RemoveAt(i - 1);
                        // After three removals, moving back by two plus the loop's own step lands
                        // on the slot just before the removed run.
                        i -= 2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only when none of power, tank or motor is active; the copter is not part of this check.
    /// </summary>
    bool checkBoost()
    {
        if (!Player.instance.isPower && !Player.instance.isTank && !Player.instance.isMotor)
        { return true; }
        return false;
    }
    #endregion

    float timescaleLevel;


    #region CountDownSpawn

    /// <summary>
    /// Every item countdown drops by the same elapsed time; CreateEnemy spawns a gun only once its
    /// countdown is at or below 0.
    /// </summary>
    void UpdateCountDown(float deltaTime)
    {
        countDownGun1 -= deltaTime;
        countDownGun2 -= deltaTime;
        countDownGun3 -= deltaTime;
        countDownMotor -= deltaTime;
        countDownTank -= deltaTime;
        countDownCopter -= deltaTime;
        countDownPower -= deltaTime;
        countDownCombo -= deltaTime;
    }

    private float countDownGun1;
    private float countDownGun2;
    private float countDownGun3;
    private float countDownMotor;
    private float countDownTank;
    private float countDownCopter;
    private float countDownPower;
    private float countDownCombo;

    #endregion

    #region CreateEnemy & Score

    /// <summary>
    /// Each scored kill also raises the revive price by 10.
    /// </summary>
    void AddScore(int baseScore, int c, Vector3 position)
    {
        ui.priceRevive += 10;

        // For example, base 80 with MultiScore 2.88 and a 3-hit combo gives 691.2, shown as "691".
        float multi = baseScore * MultiScore();
        if (c > 1)
        {
            multi *= c;
        }

        GameObject eff = CreateEff(effScore, position + Vector3.up);
        if (multiscore == 1)
        {
            eff.transform.GetChild(0).GetComponent<Text>().text = multi.ToString("N0");
        }
        else
        {
            // With a combo running the label splits out the combo factor; for example, x2 with
            // 230.4 points shows "2x115".
            eff.transform.GetChild(0).GetComponent<Text>().text = multiscore + "x" + (multi / multiscore).ToString("N0");
        }
        // Moved under the UI, and then the position is set again, because reparenting with
        // worldPositionStays false would shift it.
        eff.transform.SetParent(ui.transform, false);

        eff.transform.position = position + Vector3.up;

        score += multi;
    }
        

    /// <summary>
    /// Static counter that is not read or written anywhere in this controller.
    /// </summary>
    public static int attack;

    /// <summary>
    /// Handles any object destroyed or collected by its name: p picks the variant of the death
    /// effect and c is the hit combo passed to AddScore. countEnemyKill counts every call, pickups
    /// included.
    /// </summary>
    public void DestroyObject(GameObject obj, int p = 1, int c = 1)
    {
        countEnemyKill++;

        if (obj.name == "Enemy1")
        {
            // Every enemy branch plays its effect 1 unit above the body, deactivates it, plays a
            // sound, may count a mission kill and adds its base score.
            CreateEff(effEnemy1[p], obj.transform.position + Vector3.up * 1f);
            obj.SetActive(false);

            SoundManager.instance.PlayEnemyDie();
            MissionCTL.Current.AddValue(EMission.KILL_GANGSTER, 1);

            AddScore(80, c, obj.transform.position);

            if (istutorial)
            {
                tutorialAttackEnemy = true;
            }
        }
        else if (obj.name == "Enemy3")
        {
            CreateEff(effEnemy3[p], obj.transform.position + Vector3.up * 1f);
            obj.SetActive(false);

            SoundManager.instance.PlayEnemyDie();
            MissionCTL.Current.AddValue(EMission.KILL_GANGSTER, 1);

            AddScore(120, c, obj.transform.position);
        }
        else if (obj.name == "Enemy2")
        {
            CreateEff(effEnemy2[p], obj.transform.position + Vector3.up * 1f);
            obj.SetActive(false);

            SoundManager.instance.PlayEnemyDie();
            MissionCTL.Current.AddValue(EMission.KILL_GANGSTER, 1);

            AddScore(80, c, obj.transform.position);
        }
        else if (obj.name == "Enemy4")
        {
            CreateEff(effEnemy4[p], obj.transform.position + Vector3.up * 1f);
            obj.SetActive(false);

            SoundManager.instance.PlayEnemyDie();
            MissionCTL.Current.AddValue(EMission.KILL_GANGSTER, 1);

            AddScore(100, c, obj.transform.position);
        }
        else if (obj.name == "EnemyMoto")
        {
            CreateEff(effEnemyMoto[p], obj.transform.position + Vector3.up * 1f);
            obj.SetActive(false);

            SoundManager.instance.enemymotoDie.PlayClip();

            MissionCTL.Current.AddValue(EMission.KILL_MOTOR, 1);

            AddScore(120, c, obj.transform.position);
        }
        else if (obj.name.Contains("Rocket"))
        {
            CreateEff(effRocket, obj.transform.position + Vector3.up * 1f);
            obj.SetActive(false);

            SoundManager.instance.rocket.PlayClip();

            AddScore(150, c, obj.transform.position);
        }
        else if (obj.name == "Gas")
        {
            CreateEff(effGas, obj.transform.position + Vector3.up * 1f);
            obj.SetActive(false);

            SoundManager.instance.gas.PlayClip();

            AddScore(80, c, obj.transform.position);
        }
        else if (obj.name == "enemy6")
        {
            CreateEff(effEnemy6[p], obj.transform.position + Vector3.up * 1f);
            obj.SetActive(false);

            SoundManager.instance.enemy6Die.PlayClip();

            MissionCTL.Current.AddValue(EMission.KILL_GANGSTER, 1);

            AddScore(150, c, obj.transform.position);
        }
        else if (obj.name == "CH1")
        {
            CreateEff(effChain, obj.transform.position + Vector3.up * 1f);
            obj.SetActive(false);

            SoundManager.instance.ch.PlayClip();

            AddScore(150, c, obj.transform.position);
        }
        else if (obj.name == "Enemy5")
        {
            CreateEff(effHeli, obj.transform.position + Vector3.up * 1f);
            obj.SetActive(false);

            SoundManager.instance.gas.PlayClip();

            AddScore(200, c, obj.transform.position);
        }
        else if (obj.name == "Coin")
        {
            // Bursts ten pooled coin objects above the pickup before it is collected.
            for (int i = 0; i < 10; i++)
            {
                GameObject coinObj = GetPoolObject(this.coinObj);
                coinObj.transform.position = obj.transform.position + Vector3.up;
                coinObj.SetActive(true);
            }

            Player.instance.CollectItem(obj);
        }
        else if (obj.name == "health")
        {
            for (int i = 0; i < 10; i++)
            {
                CreateEff(effHealth, obj.transform.position + Random.Range(-1f, 1f) * Vector3.right + Random.Range(-2f, 2f) * Vector3.up);
            }

            if (istutorial)
            {
                tutorialAttackItem = true;
            }

            Player.instance.CollectItem(obj);
        }
        else if (obj.name == "tank")
        {
            Player.instance.CollectItem(obj);
        }
        else if (obj.name == "motor")
        {
            Player.instance.CollectItem(obj);
        }
        else if (obj.name == "coper")
        {
            Player.instance.CollectItem(obj);
        }
        else if (obj.name == "Gun1")
        {
            for (int i = 0; i < 10; i++)
            {
                GameObject eff = CreateEff(effGun, obj.transform.position + Random.Range(-1f, 1f) * Vector3.right + Random.Range(-2f, 2f) * Vector3.up);
                eff.GetComponent<EffGun>().target = ui.gun1.transform;
            }

            Player.instance.CollectItem(obj);
        }
        else if (obj.name == "Gun2")
        {
            for (int i = 0; i < 10; i++)
            {
                GameObject eff = CreateEff(effGun, obj.transform.position + Random.Range(-1f, 1f) * Vector3.right + Random.Range(-2f, 2f) * Vector3.up);
                eff.GetComponent<EffGun>().target = ui.gun2.transform;
            }

            Player.instance.CollectItem(obj);
        }
        else if (obj.name == "Gun3")
        {
            for (int i = 0; i < 10; i++)
            {
                GameObject eff = CreateEff(effGun, obj.transform.position + Random.Range(-1f, 1f) * Vector3.right + Random.Range(-2f, 2f) * Vector3.up);
                eff.GetComponent<EffGun>().target = ui.gun3.transform;
            }

            Player.instance.CollectItem(obj);
        }
        else if (obj.name == "characters")
        {
            CreateText(challenge.GetCharacters().ToString(), obj.transform.position);
            Player.instance.CollectItem(obj);
        }
        else if (obj.name == "combo")
        {
            // Integer range with exclusive top, so the combo is x2 to x5 and lasts the hero's
            // combo time.
            int i = Random.Range(2, 6);

            multiscore = i;

            timeCombo = Player.hero.GetValueCombo();

            combo.SetActive(true);

            MissionCTL.Current.AddValue(EMission.USING_COMBO, 1);

            CreateText("COMBO X" + i.ToString(), obj.transform.position);
            Player.instance.CollectItem(obj);
        }
        else if (obj.name == "power")
        {
            CreateText("POWER", obj.transform.position);
            Player.instance.CollectItem(obj);
        }

    }

    /// <summary>
    /// Uses the effMotor effect prefab as floating text, with the text in its first child, placed
    /// under the UI at the given position.
    /// </summary>
    public void CreateText(string s, Vector3 position)
    {
        GameObject text = CreateEff(effMotor, position);
        text.transform.GetChild(0).GetComponent<Text>().text = s;

        text.transform.SetParent(ui.transform, false);
        text.transform.position = position;
    }
    #endregion

    public void ColectCharacters()
    {
        challenge.NewCharacters();

        // Sends the challenge summary to the message object through Unity's SendMessage, which
        // calls its AddMessage method.
        message.SendMessage("AddMessage", challenge.ChallengesToString());

        // On completion the game-over screen is told, and the challenge mission gains one.
        if (challenge.CheckComplete())
        {
            gameover.completeChallenges = true;
            MissionCTL.Current.AddValue(EMission.CHALLENGES, 1);
        }
    }

    public void Combo(int n, Vector3 pos)
    {
        if (istutorial)
        {
            tutorialAttackEnemy2 = true;
        }

        ui.Combo(n, pos);
    }

    public static GameController instance = null;

    void SaveMission()
    {
        MissionCTL.Current.SaveMission();
    }

    /// <summary>
    /// Every pooled spawn lives here whether it is active or not; lookups, ReSume and
    /// GetNearestEnemy scan the whole list.
    /// </summary>
    public List<GameObject> poolObjects;

    public List<GameObject> poolEffs;

}
