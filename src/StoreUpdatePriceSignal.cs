/*
 * Parameterless signal dispatched to make store views refresh prices and purchase state.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class StoreUpdatePriceSignal: Signal{ }
