/*
 * Lazily created singleton of salon state shared by the scene manager and the tool views: hair
 * type, hair color, dragged hair type, first-dye flag, bug hits and the win increase, plus default
 * colors by index. Its values last across scene visits unless overwritten, as PlayInit does for
 * type, color and win increase.
 */
using UnityEngine;
using TabTale;

public class HairSalonData {
	private static HairSalonData _this;
	/// <summary>
	/// Copied into winIncrease by the scene's all-complete handler.
	/// </summary>
	public static float baseWinIncrease = 0.05f;
	public bool firstDye = false;
	public int currentHireType = 1;
	public int hitBugs = 0;
	public int currentDrageHireType;
	public Color currentHairColor;
	private float _winIncrease;
	public static HairSalonData Instance{
		get{
			if (_this == null) {
				_this = new HairSalonData ();
			}
			return _this;
		}
	}

	/// <summary>
	/// Indexes 2 to 9 have a color; 0, 1 and any other index return Color.clear, whose alpha is 0.
	/// </summary>
	public Color getDefaultColorByIndex(int index){
		switch (index) {
		case 9:
			return new Color (1f, 0.8901961f, 0f, 1f);
		case 2:
			return new Color (0.3882353f, 0.20784314f, 0.03137255f, 1f);
		case 3:
			return new Color (1f, 0.078431375f, 0.078431375f, 1f);
		case 4:
			return new Color (1f, 0.078431375f, 0.972549f, 1f);
		case 5:
			return new Color (0f, 0.95686275f, 1f, 1f);
		case 6:
			return new Color (0f, 0.29803923f, 1f, 1f);
		case 7:
			return new Color (0.5294118f, 0.078431375f, 1f, 1f);
		case 8:
			return new Color (0.654902f, 1f, 0f, 1f);
		default:
			return Color.clear;
		}
	}

	public float winIncrease{
		set{ _winIncrease = value; }
		get{ return _winIncrease; }
	}

	/// <summary>
	/// Called from PlayInit so each visit starts with no increase.
	/// </summary>
	public void clearWinIncrease(){
		_winIncrease = 0f;
	}
}
