/*
 * Plays the end-of-run stats screen as one coroutine. It resets the fields, slides in the nuts
 * panel and counts up the nuts, then shows either a new-record badge or the old record, and does
 * the same for the level. It then fills the rank bar once for each rank gained and finally runs
 * each robot stats bar's fanfare in turn. RankUp drives the bar by lerping the x scale of
 * rankBarScaler, and when the bar is full it starts RankUpOneLevel. Sounds are skipped under the
 * fast menu time scale, but the waits still run.
 */
using UnityEngine;
using System.Collections;

public class StatsPageFanfare : MonoBehaviour {
    
	//-----NutBar fields ---------//
	public Transform[] spinnerTransforms;
	
	//-----Rank Bar fields -------//
	public Transform rankBarScaler;
	public ParticleSystem rankBarEndParticle;
	public Transform rankSplat;
	public Renderer rankSplatSpinner;
	public Transform rankText;
	
	public tk2dTextMesh nutsText;
	public tk2dTextMesh lvlText;
	
	public GameObject nutsRecordField;
	public GameObject nutsOldRecordField;
	public tk2dTextMesh nutsOldRecordTextField;
	
	public GameObject lvlRecordField;
	public GameObject lvlOldRecordField;
	public tk2dTextMesh lvlOldRecordTextField;
	
	public GameObject rankUpCongrats;
	
	public Transform rankRightBlob;
	
	public Transform nutsBG;
	public Transform lvlBG;
	/// <summary>
	/// These are the on-screen targets for the panels. They are captured in Awake, before
	/// RunFanfare parks the panels at x = -5 and tweens them back here.
	/// </summary>
	Vector3 startingLvlBGPos;
	Vector3 startingNutsBGPos;
	Vector3 startingRankUpCongratsPos;
	
	public tk2dTextMesh currRankText;
	public tk2dTextMesh nextRankText;
	/// <summary>
	/// The localized rank label, upper-cased once. SetCurrRankText adds ":" and the number to it,
	/// so the label RANK with rank 3 gives "RANK:3".
	/// </summary>
	string rankStr;
	
	public RobotStatsBar[] allRobotStatsBars;
	public GameObject challengeCongrats;
	
	public AudioClip statsPageStartSound;
	public AudioClip rankUpNumberSound;
	public AudioClip rankUpSound;
	public AudioClip rankUpBarFilling;
	public AudioClip newBestSound;
	public AudioClip nutsBarFilling;
	public AudioClip robotBarAppear;
	public AudioClip robotBarComplete;
	
	void Awake() {
		startingNutsBGPos = nutsBG.localPosition;
		startingLvlBGPos = lvlBG.localPosition;
		startingRankUpCongratsPos = rankUpCongrats.transform.localPosition;
		rankStr = LocalizationManager.GetText("General-Rank").ToUpper();
	}
    
	public IEnumerator RunFanfare(
	    int totalNuts,
		bool wasTotalNutRecord, 
		int recordTotalNuts,
		int totalLvl,
		bool wasTotalLvlRecord, 
		int recordTotalLvl,
		int startingRank,
		float percentStartingRankBar,
		int endingRank,
		float percentEndingRankBar,
		int maxRank,
		int rankPoints
	) {
		SetCurrRankText(startingRank);
		
		// All four record fields are hidden so a rerun starts clean; later branches turn on one
		// field for each stat.
		nutsRecordField.SetActive(false);
		nutsOldRecordField.SetActive(false);
		lvlOldRecordField.SetActive(false);
		lvlRecordField.SetActive(false);
		nutsText.text = "0";
		nutsText.Commit();
		// The saved positions are restored first so y and z are right; only x is then pushed to -5
		// below.
		nutsBG.localPosition = startingNutsBGPos;
		lvlBG.localPosition = startingLvlBGPos;
		rankUpCongrats.transform.localPosition = startingRankUpCongratsPos;
		
		for(int i = 0; i < allRobotStatsBars.Length; i++) {
			allRobotStatsBars[i].Init();
		}
		
		Vector3 newPos = nutsBG.localPosition;
		newPos.x = -5;
		nutsBG.localPosition = newPos;
		
		newPos = lvlBG.localPosition;
		newPos.x = -5;
		lvlBG.localPosition = newPos;
		
		newPos = rankUpCongrats.transform.localPosition;
		newPos.x = -5;
		rankUpCongrats.transform.localPosition = newPos;
		
		// At the top rank, the "next" label shows the current rank because there is no higher one.
		if(startingRank == maxRank) {
			SetNextRankText(startingRank);
		} else {
			SetNextRankText(startingRank + 1);
		}
		SetRankBarPosition(percentStartingRankBar);
			
		AudioManager.Instance.Play(statsPageStartSound);
		yield return new WaitForSeconds(1.0f);
		Go.to(nutsBG, 0.3f, new TweenConfig().localPosition(startingNutsBGPos).setEaseType(EaseType.BackInOut));
		yield return new WaitForSeconds(0.5f);
		
		if(!TimeManager.IsFastMenuTimeScale) {
			AudioManager.Instance.Play(nutsBarFilling);
		}
		// The run's nuts are added to the player's stats before the count-up starts.
		PlayerStats.Instance.IncTotalNuts(totalNuts, false);
		// The count-up lasts as long as the fill sound clip, so both end together. The clip's
		// length sets the time even when the sound is skipped.
		yield return StartCoroutine(GeneralUtils.ScrollNumberByTime(0, totalNuts, nutsText, string.Empty, nutsBarFilling.length));
		
		if(wasTotalNutRecord) {
			if(!TimeManager.IsFastMenuTimeScale) {
				AudioManager.Instance.Play(newBestSound);
			}
			nutsRecordField.SetActive(true);
			yield return new WaitForSeconds(1.5f);
		} else {
			nutsOldRecordField.SetActive(true);
			nutsOldRecordTextField.text = "" + recordTotalNuts;
			nutsOldRecordTextField.Commit();
			
			yield return new WaitForSeconds(0.2f);
		}		
		
		Go.to(lvlBG, 0.3f, new TweenConfig().localPosition(startingLvlBGPos).setEaseType(EaseType.BackInOut));
		yield return new WaitForSeconds(0.5f);
		// The level count-up uses ScrollNumber without the clip-length duration that the nuts
		// count-up uses.
		yield return StartCoroutine(GeneralUtils.ScrollNumber(0, totalLvl, lvlText, string.Empty));
		
		if(wasTotalLvlRecord) {
			if(!TimeManager.IsFastMenuTimeScale) {
				AudioManager.Instance.Play(newBestSound);
			}
			lvlRecordField.SetActive(true);
			yield return new WaitForSeconds(1.5f);
		} else {
			lvlOldRecordField.SetActive(true);
			lvlOldRecordTextField.text = "" + recordTotalLvl;
			lvlOldRecordTextField.Commit();
			
			yield return new WaitForSeconds(0.2f);
		}
		
		int currRank = startingRank;
		// Each pass fills the bar fully for one rank, then resets it to 0. Going from rank 3 to 5
		// gives two full fills, then a partial fill to percentEndingRankBar. The 4.5 s wait covers
		// the fill (about 1.3 s) and the 3.15 s of RankUpOneLevel.
		while(currRank < endingRank && currRank != maxRank) {
			StartCoroutine(RankUp(1f, currRank));
			currRank++;
			yield return new WaitForSeconds(4.5f);
			if(currRank != maxRank) {
				SetNextRankText(currRank + 1);
			} else {
				// The true flag hides the renderers of rankRightBlob once the top rank is reached.
				SetNextRankText(currRank, true);
			}
			// The bar is emptied for the next rank's fill.
			SetRankBarPosition(0);
		}
		// The last rank gets a partial fill; for example, 0.4 lerps the bar to 40%. At the top
		// rank, the bar is drawn full instead.
		if(currRank != maxRank) {
		    StartCoroutine(RankUp(percentEndingRankBar, currRank));
			yield return new WaitForSeconds(1.0f);
		} else {
			SetRankBarPosition(1);
		}
		PlayerStats.Instance.ForceOnRankProgressChangeAlert();
		
		// Each robot bar's fanfare is yielded, so the bars run one after another, not all at once.
		for(int i = 0; i < allRobotStatsBars.Length; i++) {
			yield return StartCoroutine(allRobotStatsBars[i].RunFanfare());
		}
	}
	
	void Update () {
		SpinStuff();
	}
	
	void SpinStuff() {
		foreach(Transform t in spinnerTransforms) {
			// Each spinner turns 50 degrees per second about its z axis.
			t.Rotate(0f, 0f, 50 * Time.deltaTime);
		}
	}
    
	void SetRankBarPosition(float percent) {
		// Only the x scale changes: 0 is an empty bar and 1 is a full bar.
		rankBarScaler.localScale = new Vector3(percent, rankBarScaler.localScale.y, rankBarScaler.localScale.z);
	}
	
	IEnumerator RankUp(float percent, int currRank) {
		bool rankUpOneLevelComplete = false;
		yield return null;
		// The lerp only closes part of the gap each frame, about 5% at 60 fps (3 × 1/60), so it
		// never lands exactly on the target. The thresholds below end the loop instead. A full
		// fill hands off to RankUpOneLevel once x passes 0.98, and a partial fill stops within
		// 0.01 of its target.
		while(rankBarScaler.localScale.x < percent) {
			if(rankBarScaler.localScale.x > 0.98f && percent >= 1.0f && !rankUpOneLevelComplete) {
				if(!TimeManager.IsFastMenuTimeScale) {
					AudioManager.Instance.Play(rankUpNumberSound);
				}
				rankUpOneLevelComplete = true;
				StartCoroutine(RankUpOneLevel(currRank + 1));
				yield break;
			} else if(rankBarScaler.localScale.x >= percent - 0.01f) {
				if(percent >= 1.0f && !rankUpOneLevelComplete) {
					rankUpOneLevelComplete = true;
					if(!TimeManager.IsFastMenuTimeScale) {
						AudioManager.Instance.Play(rankUpNumberSound);
					}
					StartCoroutine(RankUpOneLevel(currRank + 1));
				}
				// The end particle stops as the bar settles, and RankUpComplete turns it off again
				// one frame later.
				rankBarEndParticle.enableEmission = false;
				StartCoroutine(RankUpComplete());
				yield break;
			} else {
				Vector3 newScale = new Vector3(percent, 1, 1);
			    rankBarScaler.localScale = Vector3.Lerp(rankBarScaler.localScale, newScale, 3 * Time.deltaTime);
				rankBarEndParticle.enableEmission = true;
				yield return null;
			}
		}
	}
	
	IEnumerator RankUpComplete() {
		yield return null;
		rankBarEndParticle.enableEmission = false;
	}
	
	/// <summary>
	/// Pops the splat, swaps the rank number at its largest scale, then slides the congrats banner
	/// in and out. Total time is about 3.15 s.
	/// </summary>
	IEnumerator RankUpOneLevel(int newRank) {
		Go.to(rankSplat, 0.3f, new TweenConfig().scale(2).setEaseType(EaseType.QuadOut));
		rankSplatSpinner.enabled = true;
		yield return new WaitForSeconds(0.3f);
		Go.to(rankSplat, 0.5f, new TweenConfig().scale(1).setEaseType(EaseType.BackIn));
		yield return new WaitForSeconds(0.55f);
		Go.to(rankText, 0.10f, new TweenConfig().scale(1.5f).setEaseType(EaseType.QuadInOut));
		yield return new WaitForSeconds(0.10f);
		
		SetCurrRankText(newRank);
		
		rankUpCongrats.SetActive(true);
		if(!TimeManager.IsFastMenuTimeScale) {
			AudioManager.Instance.Play(rankUpSound);
		}
		Go.to(rankUpCongrats.transform, 0.2f, new TweenConfig().localPosition(startingRankUpCongratsPos).setEaseType(EaseType.BackOut));
		Go.to(rankText, 0.3f, new TweenConfig().scale(1).setEaseType(EaseType.QuadInOut));
		
		yield return new WaitForSeconds(1.4f);
		// The banner slides out, and after the wait it is snapped back to x = -5 so the next
		// rank-up slides in from the same side.
		Go.to(rankUpCongrats.transform, 0.2f, new TweenConfig().localPosition(new Vector3(5, 0, 0), true).setEaseType(EaseType.QuadOut));
		yield return new WaitForSeconds(0.8f);
		
		Vector3 newPosit = rankUpCongrats.transform.localPosition;
		newPosit.x = -5;
		rankUpCongrats.transform.localPosition = newPosit;
		
		// The splat spinner runs only while a rank-up is playing.
		rankSplatSpinner.enabled = false;
	}
	
	private void SetCurrRankText(int rank) {
		currRankText.text = rankStr + ":" + rank;
		currRankText.Commit();
	}
	
	private void SetNextRankText(int rank, bool completelyCompleted) {
		SetNextRankText(rank);
		if(completelyCompleted) {
			// GeneralUtils.RecursiveRendererEnabled is called with false on rankRightBlob.
			GeneralUtils.RecursiveRendererEnabled(rankRightBlob, false);
		}
	}
	
	private void SetNextRankText(int rank) {
		nextRankText.text = "" + rank;
		nextRankText.Commit();
	}
}
