/*
 * Runs the player in a stair-climbing game. Start lays out five steps, spawns and recycles distant
 * obstacles and diamonds, loads textures and finds the UI objects. FixedUpdate polls touches
 * through onTap1, which calls move to play a two-part hop tween and place the next step.
 * OnCollisionEnter scores each landing, collects diamonds and ends the run on any other tag, and
 * gameOver stores the best score and the diamond total. State is shared through ClimbHeavens
 * statics: _gameState, newPlatformPos and dimondsNum.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Character : MonoBehaviour
{
	public GameObject _platfrom;
	public GameObject _dimond;
	public static GameObject newScore;
	private  GameObject _nextPlatform;
	private  GameObject _lastPlatform;
	private  GameObject _obstPlatform;
	private  GameObject _lastObstPlatform;
	private  GameObject particle;
	private  GameObject newScoreT;

	/// <summary>
	/// Set when move starts and cleared only in onJumpDownEnd, so a tap during a hop is ignored.
	/// </summary>
	private bool _isJumpping =false;

	/// <summary>
	/// A hop is two tweens of _during each, and each moves half of _jumpWidth sideways. The first
	/// tween rises _jumpHeight and the second falls _jumpHeight − 0.5, for a net rise of 0.5, the
	/// same as the spacing between steps.
	/// </summary>
	private float _jumpHeight=1;
	private float _jumpWidth=1;
	private float _during = 0.05f;
	/// <summary>
	/// True while facing the +z direction; the model turns ±90° only when the jump direction
	/// changes.
	/// </summary>
	private bool _rotateState =true;
	public static int Score =0;
	
	
	public static bool isSoundOn ;
	private bool touchingScreen;
	private Material platformMaterial;
	private Material bgMaterial;
	private Material cloudMaterial;
	private int screenWidth;
	private int screenHeight;
	private int numBgTexture=0;
	/// <summary>
	/// A value of 1 allows a move. It is set to 0 when a jump starts and back to 1 on any
	/// collision, or after a second tap (see tapflag).
	/// </summary>
	private int collisionFlag=1;
	private Vector2 touchPos;
	private Text scoreT;
	private Text ScoreNumT;
	private Text RecordNumT;
	private Text dimondNumT;
	private GameObject TeachTag;
	private GameObject gameover;
	private GameObject GameOverT;
	private GameObject BottomButton;
	private GameObject HomeBtn;
	private GameObject VideoBtn;
	private GameObject watchVideoObj;
	private GameObject BgMask_r;
	private GameObject BgMask_l;
	private GameObject  WrongTapT;

	private int flag = 0;
	/// <summary>
	/// Offset from the obstacle to the extra step that SpawnPlatform places beside it on the
	/// following call.
	/// </summary>
	private int flagZ;
	private int flagX = 0;

	/// <summary>
	/// Counts taps since the last move. Trace without a landing: move sets it to 0, and the same
	/// tap then raises it to 1. The next tap cannot move and raises it to 2, which sets
	/// collisionFlag to 1, so the third tap jumps.
	/// </summary>
	private int tapflag;

    public Texture2D[] platformTexture;
    public Texture2D[] bgTexture;
    public Texture2D[] cloudTexture;
    
    void Start(){
		// newPlatformPos is the cursor for the next step and starts at the seed platform.
		ClimbHeavens.newPlatformPos=_platfrom.transform.position;
		ClimbHeavens._gameState = 0; //teach
		
		// These steps are spawned in state 0, so they get no height offset, no obstacles and no
		// diamonds.
		for (int i = 0; i < 5; i++) {
			SpawnPlatform ();
		}

		for (int i=0; i < 15; i++) {
			ClimbHeavens._obsObj0.Spawn (new Vector3 (10+i, -3, 1), Quaternion.identity).Recycle ();
		}

		for (int i=0; i < 5; i++) {
			_dimond.Spawn (new Vector3 (10+i, -4, 1), Quaternion.identity).Recycle ();
		}

		touchingScreen =false;  					
		particle = GameObject.Find ("DeadParticles");
		particle.SetActive (false);

		screenWidth=Screen.width;
		screenHeight =Screen.height;

		//获取背景音乐的开关状态
		isSoundOn= PlayerPrefs.GetInt ("isSoundOn")==1?false:true;

		// 修改背景色（平台，背景图，云彩）
		platformMaterial=Resources.Load("platform_material") as Material;
		bgMaterial=Resources.Load("background") as Material;
		cloudMaterial=Resources.Load("cloud1") as Material;
		platformTexture=Resources.LoadAll<Texture2D>("platTexture/");
		bgTexture=Resources.LoadAll<Texture2D>("images/");    //1280x720
        cloudTexture=Resources.LoadAll<Texture2D>("clouds/");

		platformMaterial.mainTexture= platformTexture [numBgTexture];
		//设置背景
		int rand=UnityEngine.Random.Range(0,6);
		bgMaterial.mainTexture=bgTexture[rand];
        cloudMaterial.mainTexture=cloudTexture[rand];
		//获取自身组件对象
	    scoreT = GameObject.Find("ScoreText").GetComponent<Text>();
		ScoreNumT = GameObject.Find("ScoreNum").GetComponent<Text>();
		RecordNumT= GameObject.Find("RecordNum").GetComponent<Text>();
		dimondNumT = GameObject.Find ("dimondNum").GetComponent<Text>();
		GameOverT = GameObject.Find ("GameOverText");
		TeachTag = GameObject.Find ("TeachTag");
		BgMask_r= GameObject.Find ("BgMask_r");
		BgMask_l= GameObject.Find ("BgMask_l");
		BottomButton= GameObject.Find ("BottomButton");
		HomeBtn= GameObject.Find ("HomeBtn");
		VideoBtn= GameObject.Find ("VideoBtn");
		watchVideoObj= GameObject.FindGameObjectWithTag ("watchVideo");
		watchVideoObj.SetActive (false);
		newScoreT = GameObject.Find ("newBest");
		newScoreT.SetActive (false);
		gameover = GameObject.FindWithTag ("GameOver");
		gameover.SetActive (false);
        newScore = GameObject.Find("newBest");
		WrongTapT = GameObject.Find ("WrongTapText");
    }

    void FixedUpdate () {
		onTap1();

		if (transform && ClimbHeavens._gameState == 2) {			
			// Falling more than 5 units below the most recently spawned step counts as a fall.
			if (_lastPlatform.transform.position.y - transform.position.y > 5) {
				if (isSoundOn)
					ClimbHeavens._fallSnd.Play();
				gameOver ();
			}
		}
	}

	void SpawnPlatform(){
		// Coin flip: 0 places the step at x − 1 and 1 places it at z + 1, each 0.5 higher. The
		// spawn height also adds _gameState. Example: with the cursor at (0,0,0) in state 2 and
		// branch 0, the step spawns at (−1, 2.5, 0) and the cursor becomes (−1, 0.5, 0).
		int direction = UnityEngine.Random.Range (0, 2);
		if (direction == 0) {
			_lastPlatform = _platfrom.Spawn (new Vector3 (ClimbHeavens.newPlatformPos.x-1, ClimbHeavens.newPlatformPos.y+0.5f+ClimbHeavens._gameState,  ClimbHeavens.newPlatformPos.z), Quaternion.identity);
			ClimbHeavens.newPlatformPos.y=ClimbHeavens.newPlatformPos.y+0.5f;
			ClimbHeavens.newPlatformPos.x=ClimbHeavens.newPlatformPos.x-1;
			if (ClimbHeavens._gameState == 2) {
				SpawnObstcle (true);
			}				

		}else {
			_lastPlatform = _platfrom.Spawn (new Vector3 (ClimbHeavens.newPlatformPos.x, ClimbHeavens.newPlatformPos.y+0.5f+ClimbHeavens._gameState,  ClimbHeavens.newPlatformPos.z+1),Quaternion.identity);
			ClimbHeavens.newPlatformPos.y=ClimbHeavens.newPlatformPos.y+0.5f;
			ClimbHeavens.newPlatformPos.z=ClimbHeavens.newPlatformPos.z+1;
			if (ClimbHeavens._gameState==2) {
				SpawnObstcle (false);
			}	
		}

		// Range(0,60) gives 0–59, so during play a diamond appears 0.25 above the new step one
		// time in 60.
		int num = UnityEngine.Random.Range (0, 60);

		if (num == 0 && ClimbHeavens._gameState == 2) {
				_dimond.Spawn (new Vector3 (ClimbHeavens.newPlatformPos.x, ClimbHeavens.newPlatformPos.y+0.25f, ClimbHeavens.newPlatformPos.z), Quaternion.identity);
			}
		
		// If the previous call placed an obstacle, one extra step goes 0.5 above it, shifted by
		// flagX and flagZ. The field is then cleared so this happens only once.
		if (_lastObstPlatform) {
			_lastObstPlatform = _platfrom.Spawn (new Vector3 (_lastObstPlatform.transform.position.x+flagX, _lastObstPlatform.transform.position.y+.5f,  _lastObstPlatform.transform.position.z+flagZ),Quaternion.identity);
			_lastObstPlatform = null;

		}
	}


	void SpawnObstcle(bool right){

		// Range(1,8) gives 1–7, so an obstacle appears one time in seven, 2 units above the
		// cursor.
		int num = UnityEngine.Random.Range (1, 8);			
		if (num == 1) {
			if(right){
				_obstPlatform = ClimbHeavens._obsObj0.Spawn (new Vector3 (ClimbHeavens.newPlatformPos.x+1, ClimbHeavens.newPlatformPos.y+2,  ClimbHeavens.newPlatformPos.z+1), Quaternion.identity);
				flagZ=1;flagX=0;
			}else {
				_obstPlatform = ClimbHeavens._obsObj0.Spawn (new Vector3 (ClimbHeavens.newPlatformPos.x-1, ClimbHeavens.newPlatformPos.y+2,  ClimbHeavens.newPlatformPos.z-1), Quaternion.identity);
				flagX=-1;flagZ=0;
			}

			_lastObstPlatform = _obstPlatform;
		} 
	}

	public void onTap1(){
		// touchingScreen ensures only the first frame of a touch acts; it is reset once no finger
		// is down.
		if (Input.touchCount > 0) {
			if(touchingScreen) {
				return;
			}else {
				touchingScreen = true;
			}
			touchPos = Input.GetTouch (0).position;

			if (ClimbHeavens._gameState == 2) {
				if (GetComponent<Rigidbody>().isKinematic)
				{
					GetComponent<Rigidbody>().isKinematic =false;
				}
				//自适应左右两边（横屏的话适应上下）
				if (touchPos.x < screenWidth / 2 && collisionFlag==1) {
					move (true); //往左跳
				} else if (touchPos.x > screenWidth / 2 && collisionFlag==1) {
					move (false); //往右跳
				}
			} else if (ClimbHeavens._gameState == 0) {
				ClimbHeavens._gameState = 2;
				TeachTag.SetActive(false);
				//修改角色为下落状态
				if (GetComponent<Rigidbody>().isKinematic)
				{
					GetComponent<Rigidbody>().isKinematic =false;
				}
				//自适应左右两边（横屏的话适应上下）
				if (touchPos.x < screenWidth / 2 && collisionFlag==1) {
					move (true); //往左跳
				} else if (touchPos.x > screenWidth / 2 && collisionFlag==1) {
					move (false); //往右跳
				}
			}
 			tapflag=tapflag+1;
			if(tapflag == 2) {
				collisionFlag = 1;
			}

		} else {
			touchingScreen = false;			}
	}

	//使用按键测试
	public void onTap2(){ 
		if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow)) {
			if(touchingScreen) {
				return;
			}else {
				touchingScreen = true;
			}
			if (ClimbHeavens._gameState == 2) {
				if (GetComponent<Rigidbody>().isKinematic)
				{
					GetComponent<Rigidbody>().isKinematic =false;
				}
				if (Input.GetKey(KeyCode.LeftArrow) && collisionFlag==1) {
					move (true); //往左跳
				} else if (Input.GetKey(KeyCode.RightArrow) && collisionFlag==1) {
					move (false); //往右跳
				}
			} else if (ClimbHeavens._gameState == 0) {
				ClimbHeavens._gameState = 2;
				TeachTag.SetActive(false);
				//修改角色为下落状态
				if (GetComponent<Rigidbody>().isKinematic)
				{
					GetComponent<Rigidbody>().isKinematic =false;
				}
				if (Input.GetKey(KeyCode.LeftArrow) && collisionFlag==1) {
					move (true); //往左跳
				} else if (Input.GetKey(KeyCode.RightArrow) && collisionFlag==1) {
					move (false); //往右跳
				}
			}
			tapflag=tapflag+1;
			if(tapflag == 2) {
				collisionFlag = 1;
			}

		} else {
			touchingScreen = false;			}
	}

    /// <summary>
    /// Starts the rising tween, whose completion chains the falling one. The shadow shrinks and
    /// then restores. A new step is spawned for every jump that gets past the _isJumpping check.
    /// </summary>
    public void move(bool left){
		if (_isJumpping) {
			return;
		}
		
		_isJumpping = true;
		if (left) {
            collisionFlag = 0;
			tapflag = 0;
            if (_rotateState) {
				transform.Rotate (new Vector3 (0, -90, 0));
				_rotateState = false;
			}
			// Example going left from (0,0,0): the rise ends at (−0.5, 1, 0) and the fall at (−1,
			// 0.5, 0).
			Tweener t = transform.DOMove (new Vector3 (transform.position.x- _jumpWidth/2, transform.position.y+_jumpHeight, transform.position.z), _during, false);
            transform.Find("shadow").DOScale(new Vector3(0.01f,0.01f,0.01f),_during).OnComplete(()=>{shadowRecovery();});
			t.OnComplete(()=>{onJumpUpEnd(left);});
			
		} else {
			collisionFlag = 0;
			tapflag = 0;
			if (!_rotateState) {
				transform.Rotate (new Vector3 (0, 90, 0));
				_rotateState = true;
			}
			Tweener t = transform.DOMove (new Vector3 (transform.position.x, transform.position.y+_jumpHeight, transform.position.z+ _jumpWidth/2), _during, false);
			transform.Find("shadow").DOScale(new Vector3(0.01f,0.01f,0.01f),_during).OnComplete(()=>{shadowRecovery();});
			t.OnComplete(()=>{onJumpUpEnd(left);});
		}
		SpawnPlatform ();
	}

	/// <summary>
	/// Reads the position when the rise completes, so the fall continues from where the rise ended.
	/// </summary>
	private void onJumpUpEnd(bool left){

		if (left) {


			Tweener t = transform.DOMove (new Vector3 (transform.position.x- _jumpWidth/2, transform.position.y-_jumpHeight+0.5f, transform.position.z), _during, false);
			t.OnComplete(onJumpDownEnd);
		
		} else {

			Tweener t = transform.DOMove (new Vector3 (transform.position.x, transform.position.y-_jumpHeight+0.5f, transform.position.z+ _jumpWidth/2), _during, false);
			t.OnComplete(onJumpDownEnd);
		}
	}
	private void shadowRecovery(){
		transform.Find("shadow").DOScale(new Vector3(1,1,1),_during);
	}
	private void onJumpDownEnd(){
		_isJumpping = false;
	}

	/// <summary>
	/// Every collision, with diamonds and obstacles included, restores collisionFlag and adds one
	/// point.
	/// </summary>
	void OnCollisionEnter(Collision other) {
		collisionFlag = 1;    
		GameObject platform = other.gameObject;
		// The touched object is released to fall and is then recycled by DestroyPlatform when its
		// y is below 2.6.
		if (platform.transform.position.y < 2.6) {
			InvokeDestroyPlatfrom (platform);
		}

		Score ++;
        scoreT.text = Score.ToString();

		//更换背景
		if (Score % 50 == 0) {
			numBgTexture = (numBgTexture+1)%6; 
			platformMaterial.mainTexture= platformTexture [numBgTexture];
			
			if (isSoundOn)
				ClimbHeavens._pointSnd.Play();
		}
	

        // The "dimond" tag is collected; any tag other than "platform" is fatal. A fatal hit shows
        // particles at the object, shrinks the player over 0.1 s, then calls gameOver.
        if (platform.tag.CompareTo ("dimond") == 0) {
			if (isSoundOn)
				ClimbHeavens._dimondSnd.Play();
			platform.Recycle ();
			ClimbHeavens.dimondsNum++;
		} else if (platform.tag.CompareTo ("platform") != 0) {


			if (isSoundOn)
				ClimbHeavens._colisionSnd.Play();

				
			particle.SetActive(true);
			particle.transform.SetPositionAndRotation(platform.transform.position,Quaternion.identity);
			Tweener t=transform.DOScale (0, 0.1f);
			t.OnComplete(()=>{gameOver ();});
			
		}


	}
	
	private void gameOver(){
		
		// State 1 stops the fall check in FixedUpdate. Destroy takes effect after the current
		// frame, so the rest of this method still runs.
		ClimbHeavens._gameState = 1;
		Destroy (this.gameObject);

		gameover.SetActive (true);
		GameObject.Find ("ScoreText").SetActive (false);

		//保存最高纪录
		int bestScore = PlayerPrefs.GetInt ("bestScore");
		if (bestScore < Score) {
			bestScore = Score;
			PlayerPrefs.SetInt("bestScore",bestScore);
			newScoreT.SetActive(true);
		}

        //保存钻石个数
        RecordNumT.text = bestScore.ToString ();
		// This run's diamonds are added to the stored total, and the static counter is reset for
		// the next run.
		int totalNum = PlayerPrefs.GetInt ("dimondNum");
		totalNum += ClimbHeavens.dimondsNum;
		ClimbHeavens.dimondsNum = 0;
		PlayerPrefs.SetInt ("dimondNum", totalNum);
		dimondNumT.text = totalNum.ToString ();

		//现在的分数
		ScoreNumT.text = Score.ToString ();
		//结束界面动画
		BgMask_l.transform.DOMoveX(screenWidth/2f,0.1f);
		BgMask_l.GetComponent<Image>().DOColor(new Color(1, 1, 1, 1),0.4f);
		GameOverT.transform.DOLocalMoveY(350,0.5f);
		BottomButton.transform.DOMove(new Vector3(screenWidth/2f, screenHeight / 2f , 0),0.8f);
		HomeBtn.transform.DOMove(new Vector3(screenWidth/2f, screenHeight / 2f -30, 0),0.8f);
		VideoBtn.transform.DOMove(new Vector3(screenWidth/2f, screenHeight / 2f -30, 0),0.8f);
		//播放视频广告

		MyAds.onLoadPlacement2();//切视频广告都先load，再判断isAdAvailable
		if (MyAds.isAdAvailable2()) {
			watchVideoObj.SetActive(true);
		} 

			
		string Noad = PlayerPrefs.GetString ("ADS");
		// The interstitial plays only on every sixth game over (AdsFlag 6, 12, …), when one is
		// available and ADS is not "NONE".
		ClimbHeavens.AdsFlag++;
		if (MyAds.isAdAvailable0 ()&& Noad !="NONE" && (ClimbHeavens.AdsFlag%6==0)) {//插屏广告
			MyAds.onPlayPlacement0();
			
		}

		
	}
	
	private void InvokeDestroyPlatfrom(GameObject platform){
		StartCoroutine (DestroyPlatform (platform));
	}
	
	/// <summary>
	/// After 0.4 s the object is handed to physics to drop. 0.5 s later it is made kinematic again
	/// before it is recycled.
	/// </summary>
	private IEnumerator DestroyPlatform(GameObject platform){
        yield return new WaitForSeconds (.4f);

        platform.GetComponent<Rigidbody> ().isKinematic = false;
		yield return new WaitForSeconds (.5f);		
        platform.GetComponent<Rigidbody> ().isKinematic = true;
        platform.Recycle ();


    }
	
}
