/*
 * Declares two serializable structs tied to a GameSceneID: a per-dress record of index, lock state
 * and tags, and a random-dress setting with a count and a lock proportion.
 */
namespace RenreRia.DressOrganization
{
	[System.Serializable]
	public struct DressProperty
	{
		public GameSceneID		scene;
		public int				index;
		public bool				locked;
		public string			tags;
	}

	[System.Serializable]
	public struct DressRandomProperty
	{
		public GameSceneID		scene;
		public int				number;
		public float			lockPropotion;
	}
}
