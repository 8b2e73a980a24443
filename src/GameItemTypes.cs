/*
 * Declares an item contract that exposes a GameItemID and a Transform, and a contract that copies
 * material properties to and from a Material and a string.
 */
using UnityEngine;

public interface IGameItem
{
	GameItemID ItemID { get; }
	Transform ItemTrans { get; }
}

public interface ITallenorMaterialData
{
	void ReadProperties( Material material );
	void WriteProperties( Material material );
	string WriteToString();
	bool ReadFromString( string str );
}
