/*
 * A group of beams started together, followed by a wait of delayAfter before the next group.
 */
using System;

[Serializable]
public class MGLaserMatrixSeq {
    public MGLaserMatrixBeam[] beams;
    public float delayAfter;
}
