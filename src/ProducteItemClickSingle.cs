using UnityEngine;
using strange.extensions.signal.impl;
using TabTale.Zenmenia;

//Store Click
public class ProducteItemClickSingle : Signal<string> { }
