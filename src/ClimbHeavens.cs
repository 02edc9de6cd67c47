/*
 * Holds game-wide state in static fields. Start copies the inspector-assigned obstacle prefab and
 * sounds into statics so Character can use them without references. It also caps the resolution,
 * sets 60 fps, fills the hero name list and loads the texture sets.
 */
using UnityEngine;

public class ClimbHeavens : MonoBehaviour {

	public GameObject _obsObj00;
	public AudioSource fallSnd;
	public AudioSource pointSnd;
	public AudioSource colisionSnd;
	public AudioSource ClickSnd;
	public AudioSource dimondSnd;// 吃钻石声音

	public static string _leaderBoardId = "leap_leaderboard";
	public static string _appleId = "YOUR_APPLE_APP_ID";

	public static GameObject character;
	public  static string characterName;
	/// <summary>
	/// Values as used elsewhere: 0 is teaching, 2 is playing, and 1 is over.
	/// </summary>
	public static int _gameState= 0;

	/// <summary>
	/// Counts game overs across runs and drives the every-sixth interstitial.
	/// </summary>
	public static int AdsFlag = 0;

	public static int dimondsNum =0;   //记数所收集钻石个数
    
    public static GameObject _obsObj0;
    public static Vector3 newPlatformPos;
    public static Texture2D[] platformTexture;
    public static Texture2D[] bgTexture;
    public static Texture2D[] cloudTexture;
    
    public static AudioSource _fallSnd;
    public static AudioSource _pointSnd;
    public static AudioSource _colisionSnd;
    public static AudioSource _clickSnd;
    public static AudioSource _dimondSnd;

    public static string[] heroes;

    void Start () {
        // Character.Start spawns from _obsObj0, so this must run before it.
        _obsObj0 = _obsObj00;
        _fallSnd = fallSnd;
        _pointSnd = pointSnd;
        _colisionSnd = colisionSnd;
        _clickSnd = ClickSnd;
        _dimondSnd = dimondSnd;
    

        int srcWidth=Screen.width;
		int srcHeight = Screen.height;
		int width = 720;
		int height = 1280;
		// If either side is larger than 720×1280, this forces full-screen 720×1280. For example,
		// 1080×1920 is reduced, while 720×1280 is left alone.
		if (srcWidth > width || srcHeight > height) {
			
			Screen.SetResolution (width, height, true);

	
		}
        Application.targetFrameRate = 60;

		// Index 0 is null, so usable names start at index 1.
		heroes=new string[]{null,"Hero31","Hero32","Hero33","Hero11","Hero12","Hero13","Hero21","Hero22","Hero23","Hero41","Hero42","Hero43"};
		
		platformTexture=Resources.LoadAll<Texture2D>("platTexture/");
        bgTexture=Resources.LoadAll<Texture2D>("images/");   //1280x720
        cloudTexture=Resources.LoadAll<Texture2D>("clouds/");
    }

}
