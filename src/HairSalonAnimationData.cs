/*
 * Tells the character's animation controller which idle clip to play next: a pose clip, then one
 * random basic clip, then the pose again. While skipPos(true) is set, every call returns a random
 * basic clip; the bacteria comb view sets it for the length of a drag.
 */
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;

public class HairSalonAnimationData : ISceneAnimationData {
	private List<CCAnimationData> m_basicData;
	private List<CCAnimationData> m_PoseData;
	/// <summary>
	/// Basic clips still to play before the next pose.
	/// </summary>
	private int random_count = 0;
	private int oldIndex = -1;
	private bool _skip_pos = false;

	public HairSalonAnimationData (){
		Init ();
	}

	private void Init(){
		GameData data = GameData.Instance;
		m_basicData = new List<CCAnimationData> {
			data.CA_Salon_Zhayanjing,
			data.CA_Salon_Smile
		};
		m_PoseData = new List<CCAnimationData>{
			data.CA_Salon_Zhaojingzi
		};
	}

	public CCAnimationData GetNextAnimData (){
		int randomIndex;
		if (_skip_pos) {
			randomIndex = UnityEngine.Random.Range (0, m_basicData.Count);
			return m_basicData [randomIndex];
		}
		// Random.Range with ints excludes its upper bound, so (1, 2) always gives 1. Traced: count
		// 0 returns the pose and sets 1, the next call drops it to 0 and returns a basic clip, and
		// the call after that returns the pose.
		if (random_count <= 0) {
			random_count = UnityEngine.Random.Range(1,2);
			return m_PoseData[0];
		}
		random_count--;
		randomIndex = UnityEngine.Random.Range (0, m_basicData.Count);
		return m_basicData [randomIndex];
	}

	private int getRandomIndex(){
		int index = UnityEngine.Random.Range (0, m_PoseData.Count);
		if (index != oldIndex) {
			oldIndex = index;
			return index;
		}
		return this.getRandomIndex ();
	}

	/// <summary>
	/// Returns null for every part.
	/// </summary>
	public CCAnimationData GetTouchData (CharacterPart part){
		GameData data = GameData.Instance;
		return null;
	}

	public void skipPos(bool skip){
		_skip_pos = skip;
	}
}
