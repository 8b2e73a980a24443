/*
 * Declares contracts that hand out CCAnimationData, one per scene (including touches on a
 * CharacterPart) and one per dress slot.
 */
using UnityEngine;
using PlayerDataSpec;
using RenreRia.DressOrganization;

public interface ISceneAnimationData
{
	CCAnimationData GetNextAnimData();
	CCAnimationData GetTouchData( CharacterPart part );
}

public interface IDressSlot
{
	CCAnimationData GetNextAnimData();
}
