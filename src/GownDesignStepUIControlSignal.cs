/*
 * Declares typed signals for gown-design steps, measurement steps and animation data.
 * GownDesignSceneManage listens only to the step and animation signals.
 */
using TabTale.Zenmenia;
using UnityEngine;

public class GownDesignStepUIControlSignal : strange.extensions.signal.impl.Signal<GownDesignStepType> {}
public class GownDesignMeasureUIControlSignal : strange.extensions.signal.impl.Signal<GownDesignMeasureStep> {}


public class GownDesignMeasureStepFinishSignal : strange.extensions.signal.impl.Signal<GownDesignMeasureStep> {}
public class GownDesignStepFinishSignal : strange.extensions.signal.impl.Signal<GownDesignStepType> {}


public class GownDesignAnimSignal : strange.extensions.signal.impl.Signal<CCAnimationData> {}
