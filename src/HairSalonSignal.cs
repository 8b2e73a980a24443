/*
 * Strange signal types for the salon, with payloads set by their generic arguments. The
 * switch-animation signal carries a clip and an auto-switch flag, the dye-animation signal carries
 * a phase where 1 starts and 3 ends, and the water-clear signal carries a drop index.
 */
using UnityEngine;
using TabTale;
using strange.extensions.signal.impl;

public class HairSalonSwitchAnimationSignal : Signal<CCAnimationData,bool>{
}
public class HairSalonShowPaoSignal : Signal<bool,int>{
}
public class HairSalonClearWaterSignal : Signal{}
public class HairSalonStepFinish : Signal<HairSalonStepType>{}
public class HairSalonToNextStepSignal : Signal<HairSalonStepType>{}
public class HairSalonToggleChangeSignal : Signal<int,bool>{
}
public class HairSalonPlayCompletePSSignal : Signal{
}

public class HairSalonAllCompleteSignal : Signal{
}
public class HairSalonDyeAnimationSignal : Signal<int>{}
public class HairSalonDyeWaterClearSignal : Signal<int>{}
public class HairSalonBacteriaCombResetSignal : Signal{}
