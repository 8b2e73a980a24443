/*
 * Animates one crawling bug that the player taps to squash. While alive, it flips between two
 * sprites every hzTime seconds and moves in one of four patterns, chosen by index in OnEnable. A
 * tap shows the death sprite, stops all movement, shrinks the bug to nothing and plays a sound
 * picked by index. When the shrink ends, dieEnd hides the bug and raises the shared
 * HairSalonData.hitBugs counter, and a count of 4 or more closes bugPanel. OnDisable clears isDead
 * and cancels tweens so the same object can be shown and hit again.
 */
using UnityEngine;
using TabTale;
using UnityEngine.UI;
using CoreUtils.MVC;
using strange.extensions.mediation.impl;
using TabTale.Zenmenia;

public class HairSalonBug1View : GameView
{
	public Image bug;
	
    public RectTransform bugRect;

    public Sprite sp1;
	public Sprite sp2;
    public Sprite sp3;
    public Sprite dieSp;
	
	public HairSalonFindBugView bugPanel;

    public ParticleSystem ps;
	private float hzTime = 0.1f;
	private float countTime;
	private int spIndex = 1;
	public int index;

	private bool isDead;
    private Vector2 bug2Pos;

	void Update(){
        if (isDead)
        {
            return;
        }
		if(countTime >= hzTime){
	        // Subtracting hzTime rather than zeroing keeps the leftover time, so the flip cadence
	        // does not drift with uneven frame times.
	        countTime = countTime - hzTime;
	        if(spIndex == 1){
		        bug.sprite = sp2;
		        spIndex = 2;
			}else{
		        bug.sprite = sp1;
		        spIndex = 1;
	        }
		}
		countTime += Time.deltaTime;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
        // Restores full size, because the death animation leaves the bug scaled to zero.
        bugRect.localScale = Vector3.one;
        bug.sprite = sp1;
		switch(index){
			case 1:
		        LeanTween.moveLocalX(bug.gameObject, -220, 0f);
		        // The first call snaps the bug to x = -220 immediately, and this one then swings
		        // it to 220 and back indefinitely.
		        LeanTween.moveLocalX(bug.gameObject, 220, 1.5f).setDelay(0.2f).setLoopPingPong();
				break;
			case 2:
                // Cached here so that randomRun measures its first move from this anchored
                // position.
                bug2Pos = bugRect.anchoredPosition;
                randomRun();
				break;
			case 3:
                bug3Move(-100);
				break;
			case 4:
		        LeanTween.moveLocalY(bug.gameObject, 180f, 0f);
		        LeanTween.moveLocalY(bug.gameObject, -110f, 2f).setDelay(0.3f).setLoopPingPong();
				break;
		}
	}

	/// <summary>
	/// The target arrives as an object because LeanTween passes the completion parameter that way.
	/// Each finished move schedules the next one toward the other end: after reaching -100 the next
	/// target is 0, and after 0 it is -100 again.
	/// </summary>
	private void bug3Move(object targetX){
		int pos = (int)targetX;
        LeanTween.moveLocalX(bug.gameObject, pos, 1.5f).setDelay(Random.Range(0.1f, 0.6f)).setOnComplete(bug3Move).setOnCompleteParam(pos == 0?-100:0);
	}

    private void randomRun()
    {
		Vector3 enPos = getRandomPos();
		// Distance is measured from where this move starts: the cached start point, then the end of
		// the previous move.
		float dis = Mathf.Sqrt((enPos.x - bug2Pos.x) * (enPos.x - bug2Pos.x) + (enPos.y - bug2Pos.y) * (enPos.y - bug2Pos.y));
		bug2Pos = enPos;
		// Keeps the speed at 225 units per second whatever the distance: a move from (0,0) to
		// (150,200) is 250 units long and takes 250 / 450 * 2 ≈ 1.11 s.
		float needTime = dis / 450f * 2f;
		LeanTween.moveLocal(bug.gameObject, enPos, needTime).setDelay(Random.Range(0.1f, 0.6f)).setOnComplete(randomRun);
    }

    /// <summary>
    /// Uses the integer Random.Range, so the upper bound is excluded: x falls in -200..199 and y in
    /// -180..179, with a fixed z of -0.8.
    /// </summary>
    private Vector3 getRandomPos()
    {
		Vector3 v = new Vector2();
		v.x = Random.Range(-200, 200);
		v.y = Random.Range(-180, 180);
		v.z = -0.8f;
		return v;
    }

	protected override void OnDisable()
	{
		base.OnDisable();
		isDead = false;
		LeanTween.cancel (bug.gameObject);
	}

    public void onClickHandler()
    {
		// Prevents a second tap during the shrink from replaying sounds or restarting the tween.
		if(isDead){
			return;
		}
		CCSound.Play(GameAudioType.Button_Normal);
        bug.sprite = dieSp;
		isDead = true;
		// Stops the movement loop started in OnEnable so the shrink plays in place.
		LeanTween.cancel (bug.gameObject);
		LeanTween.scale(bugRect, Vector3.zero, 0.6f).setEase(LeanTweenType.easeInBack).setOnComplete(dieEnd);
		switch(index){
			case 1:
				CCSound.Play(GameAudioType.HairSalon_findBug1);
				break;
			case 2:
				CCSound.Play(GameAudioType.HairSalon_findBug2);
				break;
			case 3:
				CCSound.Play(GameAudioType.HairSalon_findBug3);
				break;
			case 4:
				CCSound.Play(GameAudioType.HairSalon_findBug4);
				break;
		}
        if (ps != null)
        {
            ps.gameObject.SetActive(true);
        }
    }
	
	private void dieEnd(){
		LeanTween.cancel (bug.gameObject);
        ps.gameObject.SetActive(false);
        gameObject.SetActive(false);
        HairSalonData.Instance.hitBugs ++;
        // hitBugs is shared through HairSalonData, so the fourth bug squashed across all instances
        // triggers the exit, whichever bug it is.
        if (HairSalonData.Instance.hitBugs >= 4)
        {
           bugPanel.doneExit();
        }
    }

}
