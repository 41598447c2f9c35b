/*
 * Runs a two-sided brick-breaking pong match from the ball object. Ball collisions destroy bricks
 * and add points to the user or the computer, and a row cleared on either side advances a stage
 * coroutine that recentres and relaunches the ball, raises speeds and rewards, or ends the game
 * past a limit. Start freezes time, schedules repeating timers (acceleration, out-of-bounds
 * recovery, periodic score submission, bonus countdown) and launches the ball once play is
 * resumed. Update turns keyboard and mouse input into pause, restart, music and relaunch actions.
 * On-screen texts are shown by moving their x to 0 and hidden by moving it to -30 or -40.
 */
using UnityEngine;
using System.Collections;

public class BallPP : MonoBehaviour
{
	/// <summary>
	/// Both mouse-click checks in Update reuse this ray and hit; only the hit transform's name is
	/// read.
	/// </summary>
	Ray ray;
	RaycastHit rayCastHit;
	
	/// <summary>
	/// Starts true to match Start, which sets timeScale to 0, so the first click or pause key
	/// resumes play.
	/// </summary>
	public bool paused = true;

	public TextMesh clickToStart;
	public bool gameMusicIsOff = false;
	public TextMesh gameMusicOption;

	/// <summary>
	/// The per-hit increments start at 10 and are overwritten at each stage by CountCompLives,
	/// rising by 10 per stage up to 120.
	/// </summary>
	int scoreComp = 0;
	int scoreCompIncreaseVal = 10;

	int scoreUser = 0;
	int scoreUserIncreaseVal = 10;

	/// <summary>
	/// Counts rows lost by each side; GameOver treats a computer count above 11 as a win and a user
	/// count above 9 as a loss.
	/// </summary>
	int userLivesCounter;
	int compLivesCounter;

	public TextMesh gameScoreComp;
	public TextMesh gameScoreUser;
	
	public TextMesh gameScorePP;
	public TextMesh youWinLosePP;
	public GameObject finalScorePP;

	public TextMesh restartLevel;
	public TextMesh userLives;
	public TextMesh speedPP;

	public TextMesh speededUpText;
	public TextMesh userLivesText;

	public GameObject brickRowComp;
	public GameObject brickRowUser;
	public GameObject particles_splash;

	/// <summary>
	/// Filled by tag searches in the NoMore checks, where only the array length is used.
	/// </summary>
	public GameObject[] bricksArrayComp;
	public GameObject[] bricksArrayUser;

	/// <summary>
	/// The launch velocity for every relaunch in AddForceToBall; the third value caps the speed
	/// below which AccelerateBall keeps multiplying.
	/// </summary>
	float xVelocity;
	float yVelocity;
	float vel_XY_AccelerateBall;

	/// <summary>
	/// The bonus pool is added to the user score when the computer row is cleared and shrinks by
	/// pointsToSubtract on each DecreaseBonus tick.
	/// </summary>
	int bonusPoints;
	int pointsToSubtract;
	public TextMesh bonusPointsTextMesh;
	
	/// <summary>
	/// Runs as a coroutine so the launch can wait on scaled time. Any stored music value other than
	/// MusicOn, or none, turns music off, and both branches write the preference back.
	/// </summary>
	public virtual IEnumerator Start()
	{
		if (PlayerPrefs.GetString("gameMusicIsOff") == "MusicOn") {
			turnMusicOn();
		}
		else {
			turnMusicOff();
		}
		
		scoreComp = 0;
		scoreCompIncreaseVal = 10;
		
		scoreUser = 0;
		scoreUserIncreaseVal = 10;
		
		userLivesCounter = 0;
		compLivesCounter = 0;

		xVelocity = 9;
		yVelocity = 9;
		vel_XY_AccelerateBall = 9;
		
		speedPP.text = "Speed: 1";
		
		gameScoreComp.text = "Computer: " + scoreComp.ToString();
		gameScoreUser.text = "You: " + scoreUser.ToString();
		
		// Invoke timers use scaled time, so none of these fire until play is resumed; after that,
		// their first calls come 7, 8, 20 and 1 seconds in.
		InvokeRepeating("AccelerateOnYAxis", 7, 0.2f);
		InvokeRepeating("AccelerateBall", 8, 0.4f);
		
		InvokeRepeating("SaveHighScore", 20, 30);
		InvokeRepeating("BringBallBack", 1, 0.1f);
		
		Vector3 clickPos = clickToStart.transform.position;
		clickPos.x = 0;
		clickToStart.transform.position = clickPos;
		// With time frozen, the 0.1 second wait below does not end until NotPaused sets timeScale
		// to 1. The banner and launch sequence therefore play only after the first resume.
		Time.timeScale = 0;
		rigidbody.velocity = Vector3.zero;
		rigidbody.transform.position = Vector3.zero;
		yield return new WaitForSeconds(0.1f);
		Vector3 speededUpPos = speededUpText.transform.position;
		speededUpPos.x = 0;
		speededUpText.transform.position = speededUpPos;
		yield return new WaitForSeconds(1);
		// Every launch goes along the same diagonal, here 9 units per second on each axis.
		rigidbody.velocity = new Vector3(xVelocity, yVelocity, 0);
		speededUpPos = speededUpText.transform.position;
		speededUpPos.x = -30;
		speededUpText.transform.position = speededUpPos;
		// The countdown starts 2 seconds after launch. At 500 points minus 10 per 2-second tick,
		// the bonus reaches 0 after 50 ticks, about 100 seconds of play.
		InvokeRepeating("DecreaseBonus", 2, 2);
		bonusPoints = 500;
		pointsToSubtract = 10;
	}

	/// <summary>
	/// Called every 2 scaled seconds. For example, 500 becomes 490, and a remainder of 20 with a
	/// step of 30 becomes 0.
	/// </summary>
	public virtual void DecreaseBonus()
	{
		// A step larger than what is left sets the bonus to 0, so it never goes below zero.
		if (bonusPoints > pointsToSubtract) {
			bonusPoints-=pointsToSubtract;
		}
		else {
			bonusPoints = 0;
		}
		
		bonusPointsTextMesh.text = "+" + bonusPoints.ToString();
	}

	/// <summary>
	/// Polled once per frame for keyboard and mouse input.
	/// </summary>
	public virtual void Update()
	{
		// The 1.005 factor applies once per frame while the key is held, so the gain depends on
		// frame rate: 60 frames multiply speed by about 1.35.
		if (Input.GetKey(KeyCode.UpArrow)) {
			rigidbody.velocity = rigidbody.velocity * 1.005f;
		}
		// Recentres the ball and relaunches it 2 seconds later at the current stage velocity.
		if (Input.GetKeyUp(KeyCode.R)) {
			StartCoroutine(AddForceToBall());
		}
		// A click on any collider resumes play, including clicks on the Restart and Music objects,
		// which the second click block below also handles.
		if (Input.GetMouseButtonUp(0)) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out rayCastHit)) {
				NotPaused();
			}
		}
		// The Jump button, Escape and Menu all toggle between paused and running.
		if (Input.GetButtonUp("Jump") || Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu)) {
			if (!paused) {
				IsPaused();
			}
			else {
				NotPaused();
			}
		}
		
		// Credits the bonus and advances the computer stage as a cleared row would, but without
		// destroying bricks or spawning a new row. F10 below counts a lost user row the same way.
		if (Input.GetKeyUp(KeyCode.F9)) {
			scoreUser+=bonusPoints;
			gameScoreUser.text = "You: " + scoreUser.ToString();
			StartCoroutine(CountCompLives());
		}
		if (Input.GetKeyUp(KeyCode.F10)) {
			StartCoroutine(CountUserLives());
		}
		// Buttons are identified by the name of the hit transform. Restart reloads the PingPong
		// scene, which runs Start again from its initial values.
		if (Input.GetMouseButtonUp(0)) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out rayCastHit)) {
				if (rayCastHit.transform.name == "Restart") {
					Application.LoadLevel("PingPong");
				}
				if (rayCastHit.transform.name == "Music") {
					if (!gameMusicIsOff) {
						turnMusicOff();
					}
					else {
						turnMusicOn();
					}
				}
			}
		}
	}

	/// <summary>
	/// Holds the ball stopped at the origin for 2 scaled seconds, then launches it with whatever
	/// xVelocity and yVelocity hold at that moment. Overlapping calls each relaunch after their own
	/// delay.
	/// </summary>
	public virtual IEnumerator AddForceToBall()
	{
		rigidbody.velocity = Vector3.zero;
		rigidbody.transform.position = Vector3.zero;
		yield return new WaitForSeconds(2);
		rigidbody.velocity = new Vector3(xVelocity, yVelocity, 0);
	}

	/// <summary>
	/// Increments the counter first and branches on the new value. Stage N, from 1 to 11, shows a
	/// Speed N+1 banner for 2 seconds and sets per-hit points to 10×(N+1). It sets the launch speed
	/// and acceleration cap to 8+2N, so stage 3 gives 14. It also resets the bonus pool (500+200N
	/// through stage 9, then 2700 and 5000) and lowers the static PaddleComp.paddleSmoothTime by
	/// 0.22, 0.12 and then 0.02 per stage, 0.52 in total. The twelfth call reaches GameOver.
	/// </summary>
	public virtual IEnumerator CountCompLives()
	{
		compLivesCounter+=1;
		if (compLivesCounter == 1) {
			Vector3 textPos = speededUpText.transform.position;
			textPos.x = 0;
			speededUpText.transform.position = textPos;
			speededUpText.text = "Speed: 2";
			scoreUserIncreaseVal = 20;
			scoreCompIncreaseVal = 20;
			xVelocity = 10;
			yVelocity = 10;
			// Started before the 2-second wait, so the relaunch and the banner hiding happen at
			// about the same time.
			StartCoroutine(AddForceToBall());
			PaddleComp.paddleSmoothTime-=0.22f;
			vel_XY_AccelerateBall = 10;
			speedPP.text = "Speed: 2";
			bonusPoints = 700;
			pointsToSubtract = 10;
			yield return new WaitForSeconds(2);
			textPos = speededUpText.transform.position;
			textPos.x = -30;
			speededUpText.transform.position = textPos;
		}
		else {
			if (compLivesCounter == 2) {
				Vector3 textPos = speededUpText.transform.position;
				textPos.x = 0;
				speededUpText.transform.position = textPos;
				speededUpText.text = "Speed: 3";
				scoreUserIncreaseVal = 30;
				scoreCompIncreaseVal = 30;
				xVelocity = 12;
				yVelocity = 12;
				StartCoroutine(AddForceToBall());
				PaddleComp.paddleSmoothTime-=0.12f;
				vel_XY_AccelerateBall = 12;
				speedPP.text = "Speed: 3";
				bonusPoints = 900;
				pointsToSubtract = 15;
				yield return new WaitForSeconds(2);
				textPos = speededUpText.transform.position;
				textPos.x = -30;
				speededUpText.transform.position = textPos;
			}
			else {
				if (compLivesCounter == 3) {
					Vector3 textPos = speededUpText.transform.position;
					textPos.x = 0;
					speededUpText.transform.position = textPos;
					speededUpText.text = "Speed: 4";
					scoreUserIncreaseVal = 40;
					scoreCompIncreaseVal = 40;
					xVelocity = 14;
					yVelocity = 14;
					StartCoroutine(AddForceToBall());
					PaddleComp.paddleSmoothTime-=0.02f;
					vel_XY_AccelerateBall = 14;
					speedPP.text = "Speed: 4";
					bonusPoints = 1100;
					pointsToSubtract = 15;
					yield return new WaitForSeconds(2);
					textPos = speededUpText.transform.position;
					textPos.x = -30;
					speededUpText.transform.position = textPos;
				}
				else {
					if (compLivesCounter == 4) {
						Vector3 textPos = speededUpText.transform.position;
						textPos.x = 0;
						speededUpText.transform.position = textPos;
						speededUpText.text = "Speed: 5";
						scoreUserIncreaseVal = 50;
						scoreCompIncreaseVal = 50;
						xVelocity = 16;
						yVelocity = 16;
						StartCoroutine(AddForceToBall());
						PaddleComp.paddleSmoothTime-=0.02f;
						vel_XY_AccelerateBall = 16;
						speedPP.text = "Speed: 5";
						bonusPoints = 1300;
						pointsToSubtract = 20;
						yield return new WaitForSeconds(2);
						textPos = speededUpText.transform.position;
						textPos.x = -30;
						speededUpText.transform.position = textPos;
					}
					else {
						if (compLivesCounter == 5) {
							Vector3 textPos = speededUpText.transform.position;
							textPos.x = 0;
							speededUpText.transform.position = textPos;
							speededUpText.text = "Speed: 6";
							scoreUserIncreaseVal = 60;
							scoreCompIncreaseVal = 60;
							xVelocity = 18;
							yVelocity = 18;
							StartCoroutine(AddForceToBall());
							PaddleComp.paddleSmoothTime-=0.02f;
							vel_XY_AccelerateBall = 18;
							speedPP.text = "Speed: 6";
							bonusPoints = 1500;
							pointsToSubtract = 20;
							yield return new WaitForSeconds(2);
							textPos = speededUpText.transform.position;
							textPos.x = -30;
							speededUpText.transform.position = textPos;
						}
						else {
							if (compLivesCounter == 6) {
								Vector3 textPos = speededUpText.transform.position;
								textPos.x = 0;
								speededUpText.transform.position = textPos;
								speededUpText.text = "Speed: 7";
								scoreUserIncreaseVal = 70;
								scoreCompIncreaseVal = 70;
								xVelocity = 20;
								yVelocity = 20;
								StartCoroutine(AddForceToBall());
								PaddleComp.paddleSmoothTime-=0.02f;
								vel_XY_AccelerateBall = 20;
								speedPP.text = "Speed: 7";
								bonusPoints = 1700;
								pointsToSubtract = 25;
								yield return new WaitForSeconds(2);
								textPos = speededUpText.transform.position;
								textPos.x = -30;
								speededUpText.transform.position = textPos;
							}
							else {
								if (compLivesCounter == 7) {
									Vector3 textPos = speededUpText.transform.position;
									textPos.x = 0;
									speededUpText.transform.position = textPos;
									speededUpText.text = "Speed: 8";
									scoreUserIncreaseVal = 80;
									scoreCompIncreaseVal = 80;
									xVelocity = 22;
									yVelocity = 22;
									StartCoroutine(AddForceToBall());
									PaddleComp.paddleSmoothTime-=0.02f;
									vel_XY_AccelerateBall = 22;
									speedPP.text = "Speed: 8";
									bonusPoints = 1900;
									pointsToSubtract = 25;
									yield return new WaitForSeconds(2);
									textPos = speededUpText.transform.position;
									textPos.x = -30;
									speededUpText.transform.position = textPos;
								}
								else {
									if (compLivesCounter == 8) {
										Vector3 textPos = speededUpText.transform.position;
										textPos.x = 0;
										speededUpText.transform.position = textPos;
										speededUpText.text = "Speed: 9";
										scoreUserIncreaseVal = 90;
										scoreCompIncreaseVal = 90;
										xVelocity = 24;
										yVelocity = 24;
										StartCoroutine(AddForceToBall());
										PaddleComp.paddleSmoothTime-=0.02f;
										vel_XY_AccelerateBall = 24;
										speedPP.text = "Speed: 9";
										bonusPoints = 2100;
										pointsToSubtract = 30;
										yield return new WaitForSeconds(2);
										textPos = speededUpText.transform.position;
										textPos.x = -30;
										speededUpText.transform.position = textPos;
									}
									else {
										if (compLivesCounter == 9) {
											Vector3 textPos = speededUpText.transform.position;
											textPos.x = 0;
											speededUpText.transform.position = textPos;
											speededUpText.text = "Speed: 10";
											scoreUserIncreaseVal = 100;
											scoreCompIncreaseVal = 100;
											xVelocity = 26;
											yVelocity = 26;
											StartCoroutine(AddForceToBall());
											PaddleComp.paddleSmoothTime-=0.02f;
											vel_XY_AccelerateBall = 26;
											speedPP.text = "Speed: 10";
											bonusPoints = 2300;
											pointsToSubtract = 30;
											yield return new WaitForSeconds(2);
											textPos = speededUpText.transform.position;
											textPos.x = -30;
											speededUpText.transform.position = textPos;
										}
										else {
											if (compLivesCounter == 10) {
												Vector3 textPos = speededUpText.transform.position;
												textPos.x = 0;
												speededUpText.transform.position = textPos;
												speededUpText.text = "Speed: 11";
												scoreUserIncreaseVal = 110;
												scoreCompIncreaseVal = 110;
												xVelocity = 28;
												yVelocity = 28;
												StartCoroutine(AddForceToBall());
												PaddleComp.paddleSmoothTime-=0.02f;
												vel_XY_AccelerateBall = 28;
												speedPP.text = "Speed: 11";
												bonusPoints = 2700;
												pointsToSubtract = 30;
												yield return new WaitForSeconds(2);
												textPos = speededUpText.transform.position;
												textPos.x = -30;
												speededUpText.transform.position = textPos;
											}
											else {
												if (compLivesCounter == 11) {
													Vector3 textPos = speededUpText.transform.position;
													textPos.x = 0;
													speededUpText.transform.position = textPos;
													speededUpText.text = "Speed: 12";
													scoreUserIncreaseVal = 120;
													scoreCompIncreaseVal = 120;
													xVelocity = 30;
													yVelocity = 30;
													StartCoroutine(AddForceToBall());
													PaddleComp.paddleSmoothTime-=0.02f;
													vel_XY_AccelerateBall = 30;
													speedPP.text = "Speed: 12";
													bonusPoints = 5000;
													pointsToSubtract = 30;
													yield return new WaitForSeconds(2);
													textPos = speededUpText.transform.position;
													textPos.x = -30;
													speededUpText.transform.position = textPos;
												}
												else {
													// Only counts above 11 reach this point, after all
													// eleven stages have run.
													if (compLivesCounter > 11) {
														GameOver();
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows 10 minus the new counter value as the remaining lives, both in the temporary banner
	/// and in the persistent label. For example, the third lost row gives Lives: 7. Each loss also
	/// recentres and relaunches the ball, and the tenth loss calls GameOver instead.
	/// </summary>
	public virtual IEnumerator CountUserLives()
	{
		userLivesCounter+=1;
		if (userLivesCounter == 1) {
			Vector3 livesPos = userLivesText.transform.position;
			livesPos.x = 0;
			userLivesText.transform.position = livesPos;
			userLivesText.text = "Lives: 9";
			userLives.text = "Lives: 9";
			StartCoroutine(AddForceToBall());
			yield return new WaitForSeconds(2);
			livesPos = userLivesText.transform.position;
			livesPos.x = -30;
			userLivesText.transform.position = livesPos;
		}
		else {
			if (userLivesCounter == 2) {
				Vector3 livesPos = userLivesText.transform.position;
				livesPos.x = 0;
				userLivesText.transform.position = livesPos;
				userLivesText.text = "Lives: 8";
				userLives.text = "Lives: 8";
				StartCoroutine(AddForceToBall());
				yield return new WaitForSeconds(2);
				livesPos = userLivesText.transform.position;
				livesPos.x = -30;
				userLivesText.transform.position = livesPos;
			}
			else {
				if (userLivesCounter == 3) {
					Vector3 livesPos = userLivesText.transform.position;
					livesPos.x = 0;
					userLivesText.transform.position = livesPos;
					userLivesText.text = "Lives: 7";
					userLives.text = "Lives: 7";
					StartCoroutine(AddForceToBall());
					yield return new WaitForSeconds(2);
					livesPos = userLivesText.transform.position;
					livesPos.x = -30;
					userLivesText.transform.position = livesPos;
				}
				else {
					if (userLivesCounter == 4) {
						Vector3 livesPos = userLivesText.transform.position;
						livesPos.x = 0;
						userLivesText.transform.position = livesPos;
						userLivesText.text = "Lives: 6";
						userLives.text = "Lives: 6";
						StartCoroutine(AddForceToBall());
						yield return new WaitForSeconds(2);
						livesPos = userLivesText.transform.position;
						livesPos.x = -30;
						userLivesText.transform.position = livesPos;
					}
					else {
						if (userLivesCounter == 5) {
							Vector3 livesPos = userLivesText.transform.position;
							livesPos.x = 0;
							userLivesText.transform.position = livesPos;
							userLivesText.text = "Lives: 5";
							userLives.text = "Lives: 5";
							StartCoroutine(AddForceToBall());
							yield return new WaitForSeconds(2);
							livesPos = userLivesText.transform.position;
							livesPos.x = -30;
							userLivesText.transform.position = livesPos;
						}
						else {
							if (userLivesCounter == 6) {
								Vector3 livesPos = userLivesText.transform.position;
								livesPos.x = 0;
								userLivesText.transform.position = livesPos;
								userLivesText.text = "Lives: 4";
								userLives.text = "Lives: 4";
								StartCoroutine(AddForceToBall());
								yield return new WaitForSeconds(2);
								livesPos = userLivesText.transform.position;
								livesPos.x = -30;
								userLivesText.transform.position = livesPos;
							}
							else {
								if (userLivesCounter == 7) {
									Vector3 livesPos = userLivesText.transform.position;
									livesPos.x = 0;
									userLivesText.transform.position = livesPos;
									userLivesText.text = "Lives: 3";
									userLives.text = "Lives: 3";
									StartCoroutine(AddForceToBall());
									yield return new WaitForSeconds(2);
									livesPos = userLivesText.transform.position;
									livesPos.x = -30;
									userLivesText.transform.position = livesPos;
								}
								else {
									if (userLivesCounter == 8) {
										Vector3 livesPos = userLivesText.transform.position;
										livesPos.x = 0;
										userLivesText.transform.position = livesPos;
										userLivesText.text = "Lives: 2";
										userLives.text = "Lives: 2";
										StartCoroutine(AddForceToBall());
										yield return new WaitForSeconds(2);
										livesPos = userLivesText.transform.position;
										livesPos.x = -30;
										userLivesText.transform.position = livesPos;
									}
									else {
										if (userLivesCounter == 9) {
											Vector3 livesPos = userLivesText.transform.position;
											livesPos.x = 0;
											userLivesText.transform.position = livesPos;
											userLivesText.text = "Lives: 1";
											userLives.text = "Lives: 1";
											StartCoroutine(AddForceToBall());
											yield return new WaitForSeconds(2);
											livesPos = userLivesText.transform.position;
											livesPos.x = -30;
											userLivesText.transform.position = livesPos;
										}
										else {
											// Reached from the tenth loss onward; no lives text is
											// changed here.
											if (userLivesCounter > 9) {
												GameOver();
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Stops the ball and chooses the message from whichever counter passed its limit, checking the
	/// computer side first. If neither has, the message and score texts keep their current
	/// contents.
	/// </summary>
	public virtual void GameOver()
	{
		rigidbody.velocity = Vector3.zero;
		if (compLivesCounter > 11) {
			youWinLosePP.text = "You Win";
			gameScorePP.text = scoreUser.ToString();
		}
		else {
			if (userLivesCounter > 9) {
				youWinLosePP.text = "Game Over";
				gameScorePP.text = scoreUser.ToString();
			}
		}
		
		Vector3 winLosePos = youWinLosePP.transform.position;
		winLosePos.x = 0;
		youWinLosePP.transform.position = winLosePos;
		Vector3 finalScorePos = finalScorePP.transform.position;
		finalScorePos.x = 0;
		finalScorePP.transform.position = finalScorePos;
		Vector3 restartPos = restartLevel.transform.position;
		restartPos.x = 0;
		restartLevel.transform.position = restartPos;
		// Stops the bonus countdown, zeroes its label, and passes the user score to a JavaScript
		// function in the page hosting the web player.
		CancelInvoke("DecreaseBonus");
		bonusPointsTextMesh.text = "0";
		Application.ExternalCall("kongregate.stats.submit", "Torrinia Ping Pong V2.0", scoreUser);
	}

	/// <summary>
	/// Bricks are identified by collider name, but the emptiness checks count them by tag. Each
	/// check is delayed 0.2 seconds because Destroy takes effect only at the end of the frame, and
	/// an immediate tag search would still find the brick just hit.
	/// </summary>
	public virtual void OnCollisionEnter(Collision col)
	{
		if (col.collider.name == "BrickComp") {
			Destroy(col.gameObject);
			// The splash spawns at the ball's position, not the brick's.
			Instantiate(particles_splash, transform.position, transform.rotation);
			scoreUser+=scoreUserIncreaseVal;
			gameScoreUser.text = "You: " + scoreUser;
			Invoke("NoMoreCompBricks", 0.2f);
		}
		if (col.collider.name == "BrickUser") {
			Destroy(col.gameObject);
			Instantiate(particles_splash, transform.position, transform.rotation);
			scoreComp+=scoreCompIncreaseVal;
			gameScoreComp.text = "Computer: " + scoreComp;
			Invoke("NoMoreUserBricks", 0.2f);
		}
	}

	/// <summary>
	/// When no computer bricks remain, the user gets the remaining bonus, the stage advances, and a
	/// fresh row is spawned from the prefab.
	/// </summary>
	public virtual void NoMoreCompBricks()
	{
		bricksArrayComp = GameObject.FindGameObjectsWithTag("brickComp");
		if (bricksArrayComp.Length < 1) {
			scoreUser+=bonusPoints;
			gameScoreUser.text = "You: " + scoreUser.ToString();
			StartCoroutine(CountCompLives());
			Instantiate(brickRowComp);
		}
	}

	/// <summary>
	/// Unlike the computer side, clearing the user row awards the computer no bonus; it only counts
	/// a lost life and respawns the row.
	/// </summary>
	public virtual void NoMoreUserBricks()
	{
		bricksArrayUser = GameObject.FindGameObjectsWithTag("brickUser");
		if (bricksArrayUser.Length < 1) {
			StartCoroutine(CountUserLives());
			Instantiate(brickRowUser);
		}
	}

	/// <summary>
	/// Runs every 0.1 scaled seconds. Inside the box x in [-8, 8] and y in [-14, 14] nothing
	/// happens. A ball at y = 14.5 is recentred and relaunched, and while it waits at the origin it
	/// stays inside the box, so the check does not fire again.
	/// </summary>
	public virtual void BringBallBack()
	{
		if ((transform.position.x <= 8) && 
			(transform.position.x >= -8) && 
			(transform.position.y <= 14) && (transform.position.y >= -14)) {
			return;
		}
		StartCoroutine(AddForceToBall());
	}

	/// <summary>
	/// Runs every 0.2 seconds and multiplies a vertical speed under 4 by 1.06, so 2 becomes 2.12.
	/// This gradually steepens a flat trajectory, though a vertical speed of exactly 0 stays 0.
	/// </summary>
	public virtual void AccelerateOnYAxis()
	{
		if ((rigidbody.velocity.y > -4) && (rigidbody.velocity.y < 4)) {
			Vector3 velocity = rigidbody.velocity;
			velocity.y = rigidbody.velocity.y * 1.06f;
			rigidbody.velocity = velocity;
		}
	}

	/// <summary>
	/// Runs every 0.4 seconds and scales the whole velocity by 1.1 only while both components are
	/// strictly inside the stage cap. At cap 9, (8, -8) becomes (8.8, -8.8), while (9, 9) is left
	/// alone. One step can overshoot the cap by up to 10%.
	/// </summary>
	public virtual void AccelerateBall()
	{
		if ((rigidbody.velocity.y < vel_XY_AccelerateBall) && (rigidbody.velocity.y > -vel_XY_AccelerateBall) && (rigidbody.velocity.x < vel_XY_AccelerateBall) && (rigidbody.velocity.x > -vel_XY_AccelerateBall)) {
			rigidbody.velocity = rigidbody.velocity * 1.1f;
		}
	}

	/// <summary>
	/// Freezing time also stops the Invoke timers and any pending WaitForSeconds, so relaunches and
	/// the bonus countdown resume where they left off.
	/// </summary>
	public virtual void IsPaused()
	{
		Time.timeScale = 0;
		paused = true;
		Vector3 clickPos = clickToStart.transform.position;
		clickPos.x = 0;
		clickToStart.transform.position = clickPos;
		clickToStart.text = "CLICK TO RESUME";
	}

	/// <summary>
	/// Moves the prompt off-screen to x = -40. The ball keeps the velocity it had when paused.
	/// </summary>
	public virtual void NotPaused()
	{
		Time.timeScale = 1;
		paused = false;
		Vector3 clickPos = clickToStart.transform.position;
		clickPos.x = -40;
		clickToStart.transform.position = clickPos;
	}

	/// <summary>
	/// Waits 0.2 scaled seconds before pausing, so this only completes while time is running.
	/// </summary>
	public virtual IEnumerator PauseGame()
	{
		yield return new WaitForSeconds(0.2f);
		IsPaused();
	}

	/// <summary>
	/// Scheduled every 30 seconds after a 20-second delay; it submits the same score as GameOver
	/// does.
	/// </summary>
	public virtual void SaveHighScore()
	{
		Application.ExternalCall("kongregate.stats.submit", "Torrinia Ping Pong V2.0", scoreUser);
	}

	/// <summary>
	/// The stored preference lets Start restore this choice on the next scene load. The AudioSource
	/// on this object is restarted with Play.
	/// </summary>
	public virtual void turnMusicOn()
	{
		gameMusicIsOff = false;
		gameMusicOption.text = "Music: On";
		PlayerPrefs.SetString("gameMusicIsOff", "MusicOn");
		audio.Play();
	}

	/// <summary>
	/// Mirrors turnMusicOn; Start calls one of the two on every load, so the stored value is always
	/// rewritten.
	/// </summary>
	public virtual void turnMusicOff()
	{
		gameMusicIsOff = true;
		gameMusicOption.text = "Music: Off";
		PlayerPrefs.SetString("gameMusicIsOff", "MusicOff");
		audio.Stop();
	}
}
