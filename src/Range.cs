/*
 * Holds a float interval as min and max, with helpers for its midpoint, ratios, length, random
 * picks, relative position, containment and negation; LitJson skips the derived properties.
 */
using UnityEngine;
using LitJson;

[System.Serializable] 
public struct Range {
	public float min,max;

	public Range( Vector2 range) : this( range[0], range[1] ){}

	/// <summary>
	/// Swaps the bounds so min never exceeds max, e.g. (5, 2) stores min 2, max 5.
	/// </summary>
	public Range( float min , float max ){
		this.min = min;
		this.max = max;
		if( min > max ) {
			this.min = max;
			this.max = min;
		}
	}

	[JsonIgnore]
	public float avarege{ get{ return (min + max)/2; } }

	[JsonIgnore]
	public float minToMaxRatio{
		get{
			// A zero max divides by float.Epsilon instead, giving a huge value, or 0 when min is
			// also 0.
			if( max != 0 ) { return min/max; }
			else{ return min/float.Epsilon; }
		}
	}
	[JsonIgnore]
	public float maxToMinRatio{
		get{
			if( min != 0 ) { return max/min;}
			else{ return max/float.Epsilon; }
		}
	}


	public Range Clone(){ return new Range(min,max); }

	public float GetRandom(){
		return Random.Range (min,max);
	}

	[JsonIgnore]
	public float Length{ 
		get{ return max-min; }
	}

	/// <summary>
	/// Not clamped: for 2..6, point 5 gives 3/4 = 0.75 and point 8 gives 1.5; a zero-length range
	/// returns 0.
	/// </summary>
	public float Percentage( float point ){
		float percentage = 0;
		float offset = point-min;
		float range = Length;
		if( range != 0 ) { percentage = offset / range; }
		return percentage;
	}

	public bool Contains( float point ){
		return  point >= min && point <= max;
	}

	/// <summary>
	/// Mirrors around zero, so 1..3 becomes -3..-1 and min stays below max.
	/// </summary>
	public void Negate(){
		float temp=0;
		temp = -min;
		min = -max;
		max = temp;
	}
	
	public static void Sort( ref Range range ) {
		float temp= range.min;
		if (range.min > range.max) {
			range.min = range.max;
			range.max = temp;
		}
	}

	[JsonIgnore]
	public static Range clamp01{ get{ return new Range( 0 , 1 ); } }

}
