/*
 * Button that runs the base click, then enters its inspector-set scene.
 */
using UnityEngine;

public class DressChangeSceneButton : CCScrollDragButton
{
	[SerializeField]
	private GameSceneID sceneID;

	protected override void OnButtonClick()
	{
		base.OnButtonClick();
		GameMainController.EnterScene(sceneID);
	}
}
