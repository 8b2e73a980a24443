/*
 * The bride's next animation is always the basic standby clip; the groom returns null for both
 * queries, and neither character supplies touch animations.
 */
using UnityEngine;
using TabTale.Zenmenia;

public class WeddingBrideAnimData : ISceneAnimationData
{
    public CCAnimationData GetNextAnimData()
    {
        return GameData.Instance.CA_Basic_Standby;
    }

    public CCAnimationData GetTouchData(CharacterPart part)
    {
        return null;
    }
}

public class WeddingGroomAnimData : ISceneAnimationData {

    public CCAnimationData GetNextAnimData (){
        return null;
    }

    public CCAnimationData GetTouchData (CharacterPart part){
        return null;
    }
}
