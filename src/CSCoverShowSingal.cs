/*
 * A signal carrying one bool; CSCoverControl listens to it to show or hide the selected cover.
 */
using strange.extensions.signal.impl;

public class CSCoverShowSingal : Signal<bool>
{

}
