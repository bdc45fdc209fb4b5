/*
 * Runs rounds of a match. StartGame clears the previous round's bonuses, characters and bodies,
 * advances the level index, spawns four characters and makes one of them the player. EventStart
 * enables their controls and sets isPlayed. Update then counts down, drops bonus packs and invokes
 * OnEndGame once one or no characters remain or time runs out. End scores the round and freezes
 * everyone. The score total and nickname are saved to PlayerPrefs on focus loss, pause and quit.
 * Update also tries to show an interstitial at most once every 15 seconds, and reloads it after
 * each try.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Convert = System.Convert;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
    public static GameManager Inst;
    public PlayerControl _player;
    public GameObject _enemy;
    /// <summary>
    /// Running total: loaded in Awake, increased in End and saved on focus loss, pause and quit.
    /// </summary>
    public int PlayerScores;
    /// <summary>
    /// Score for the current round, reset in StartGame.
    /// </summary>
    private int score;
    public InputField inputField;
    public Transform[] spawnPlayers;
    public Color[] ColorPlayers;
    public List<GameObject> enemys = new List<GameObject>();
    public List<GameObject> DeadBodyes = new List<GameObject>();
    /// <summary>
    /// Update picks from this list and casts the pick to Item_Gun, so every entry must be an
    /// Item_Gun. An empty list makes the index out of range.
    /// </summary>
    public List<Item_Core> ItemSpawned = new List<Item_Core>();
    public List<BonusPack> BonusSpawned = new List<BonusPack>();
    public BonusPack bonusPack;
    public float ItemSpawnTime = 10;
    public int t;
    public float time;
    public float[] Times;
    public float spawntimer = 0.25f;
    public Text TimerText;
    public static string NickName;
    public Color colorNick;


    public static event Action<int> LevelSwitchEvent;

    public UnityEngine.Events.UnityEvent OnEndGame;
    public bool isPlayed;
    public int loseCounter = 0;

    public Text textEnd;
    public Text textScoreEnd;

    private const int AmountOfLevels = 4;
    /// <summary>
    /// Starts at 3, so the first StartGame wraps it to 0.
    /// </summary>
    private static int _levelIndex = AmountOfLevels - 1;

    public static int LevelIndex {
        get => _levelIndex;
        // Raises LevelSwitchEvent with the new index on every set, even when the value is
        // unchanged.
        private set {
            _levelIndex = value;
            if (LevelSwitchEvent != null) LevelSwitchEvent(value);
        }
    }

    public void SetNickName(string nickName) {
        NickName = nickName;
        PlayerPrefs.SetString("NickName", NickName);
        PlayerPrefs.Save();
    }

    private void OnApplicationFocus(bool hasFocus) {
        if (!hasFocus) {
            PlayerPrefs.SetInt("Scores", PlayerScores);
            PlayerPrefs.SetString("NickName", NickName);
            PlayerPrefs.Save();
        }
    }

    private void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            PlayerPrefs.SetInt("Scores", PlayerScores);
            PlayerPrefs.SetString("NickName", NickName);
            PlayerPrefs.Save();
        }
    }

    private void OnApplicationQuit() {
        PlayerPrefs.SetInt("Scores", PlayerScores);
        PlayerPrefs.SetString("NickName", NickName);
        PlayerPrefs.Save();
    }

    private void Awake() {
        if (!interUnitID.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")))) {
            Application.Quit();
        }
        // A negative value makes the first ShowInterstitial skip its 15-second cooldown.
        timecallshowinter = -1;
        Inst = this;
        Application.targetFrameRate = 60;
        PlayerScores = PlayerPrefs.GetInt("Scores", 0);
        // Empty on first run because no key is stored yet.
        NickName = PlayerPrefs.GetString("NickName");
        inputField.text = NickName;
    }

    public void ShowVideo() {
        AdMobShowed.ShowAds(Ads.AdsType.Video, (name, result) => {

        });
    }

    public void SetX(float x) {
        _player.SetX(x);
    }

    public void SetY(float y) {
        _player.SetY(y);
    }

    public void Shooter(bool shoot) {
        _player.Shooter(shoot);
    }

    public void End() {
        // The player wins only if its object is still in enemys.
        var isPlayerWin = enemys.Contains(_player.gameObject);
        textEnd.text = !isPlayerWin ? "You LOSE" : "You WIN";
        PlayGamesServices.RegisterMatchFinish(isPlayerWin);
        if (isPlayerWin) {
            score += 25;
            // Example: a win with 2 left gives 25 + (3 − 2) × 5 = 30, and with 1 left it gives 35.
            score += (3 - enemys.Count) * 5;
        }
        else {
            score += 2;
            ++loseCounter;
        }
        PlayerScores += score;
        textScoreEnd.text = "YOU GOT:" + score;
      

        // Disables control and zeroes movement so the remaining characters stop where they stand.
        foreach (GameObject i in enemys) {
            i.GetComponent<PlayerControl>().enabled = false;
            i.GetComponent<PlayerControl>().cController.moveControl = Vector2.zero;
        }

        isPlayed = false;
    }

    public void StartGame() {
        score = 0;
        isPlayed = false;
        foreach (BonusPack b in BonusSpawned) {
            // Unity reports destroyed objects as null, so packs already gone are skipped.
            if (b != null) Destroy(b.gameObject);
        }

        BonusSpawned.Clear();

        foreach (GameObject i in enemys) {
            Destroy(i);
        }
        enemys.Clear();

        foreach (GameObject i in DeadBodyes) {
            Destroy(i);
        }
        DeadBodyes.Clear();
        // Cycles 0, 1, 2, 3, 0 and so on; the setter notifies listeners.
        LevelIndex = (LevelIndex + 1) % AmountOfLevels;
        // AmountOfLevels also serves as the character count, so spawnPlayers and ColorPlayers need
        // at least 4 entries.
        for (var i = 0; i < AmountOfLevels; i++) {
            Spawn();
        }

        // The integer Random.Range excludes its upper bound, so the player is index 0, 1 or 2,
        // never the fourth spawn.
        _player = enemys[Random.Range(0, 3)].GetComponent<PlayerControl>();
        _player.AIControl = false;
        _player.SetNick(NickName);
        _player.SetColor(UnityEngine.Color.white);
        time = Times[t];
    }

    public void EventStart() {
        isPlayed = true;
        foreach (GameObject i in enemys) {
            i.GetComponent<PlayerControl>().enabled = true;
        }
    }

    private GeneratorNickNames genNicks = GeneratorNickNames.CreateDefault();

    public void Spawn() {
        var c = Instantiate(_enemy);
        Vector2 a = Camera.main.ViewportToWorldPoint(new Vector2(Random.value <= 0.5f ? -1.2f : -0.2f, 0.2f));
        c.transform.position = a;
        c.transform.position = spawnPlayers[enemys.Count].position;
        var pc = c.GetComponent<PlayerControl>();
        string randomName;
        // Redraws until no existing character's nick text matches the name.
        do {
            randomName = NickNameList.GetRandomNickName();
        } while(enemys.Exists(enemy => enemy.GetComponent<PlayerControl>().tMesh.text == randomName));
        pc.SetNick(randomName);
        // Spawn order picks both the colour and the spawn point, since enemys.Count grows by one
        // per call.
        pc.SetColor(ColorPlayers[enemys.Count]);

        // Kept disabled until EventStart enables it.
        pc.enabled = false;
        enemys.Add(c);
    }
    private float timecallshowinter;
    void Update() {
        // Called before the isPlayed check, so interstitial attempts also happen between rounds.
        ShowInterstitial();
        if (!isPlayed) return;
        // Fires every frame the condition holds until something clears isPlayed, as End does.
        if (enemys.Count <= 1 || time <= 0)
            OnEndGame.Invoke();
        ItemSpawnTime -= Time.deltaTime;
        spawntimer -= Time.deltaTime;
        time -= Time.deltaTime;

        if (ItemSpawnTime <= 0) {
            var b = Instantiate(bonusPack);
            b.item = (Item_Gun) ItemSpawned[Random.Range(0, ItemSpawned.Count)];
            // A viewport y of 1.2 places the pack above the top edge, at a random x across the
            // screen width.
            Vector2 a = Camera.main.ViewportToWorldPoint(new Vector2(Random.value, 1.2f));
            b.transform.position = a;
            b.gameObject.SetActive(true);
            ItemSpawnTime = 10;
        }
        // Rounds up, so 2.3 seconds left shows as 3.
        TimerText.text = Mathf.CeilToInt(time).ToString();
    }

    public void Reload() {
        SceneManager.LoadScene(0);
    }
    private void OnInitComplete() {
    }

    private void OnHideUnity(bool isGameShown) {
        Debug.Log("OnHideUnity");
    }

    public void SetAdmobGoogle() {
        this.RequestInterstitial();
    }

    void Start() {
        SetAdmobGoogle();
    }

    private string interUnitID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public void RequestInterstitial() {
        // Destroys the previous ad before replacing it.
        if (this.interstitial != null) this.interstitial.Destroy();
        this.interstitial = new InterstitialAd(interUnitID);

        AdRequest request = createAdRequest();
        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }

    private AdRequest createAdRequest() {
        AdRequest.Builder a = new AdRequest.Builder();
        // Asks for non-personalized ads.
        a.AddExtra("npa", "1");
        return a.Build();
    }

    private InterstitialAd interstitial;
    public void ShowInterstitial() {
        // Example: after an attempt at 20 s, the next one can happen at 35 s or later.
        if(timecallshowinter > 0 && Time.time - timecallshowinter < 15) {
            return;
        }
        timecallshowinter = Time.time;
        // Both branches request a fresh ad: after a show it replaces the used one, and otherwise
        // it retries the load.
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
            RequestInterstitial();
        }
        else
        {
            MonoBehaviour.print("Interstitial is not ready yet.");
            RequestInterstitial();
        }
    }

    private BannerView bannerView;
    private string adUnitID = "YOUR_BANNER_AD_UNIT_ID";

}
