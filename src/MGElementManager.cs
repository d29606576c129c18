/*
 * Holds element matchups and the ministun tuning arrays. GetCounterState reads the first element
 * against the second: Fire beats Acid, Acid beats Electro, Electro beats Ice and Ice beats Fire,
 * and each reversed pair is Weaker. Ethereal only beats Ethereal. Every other pairing, including
 * matching elements other than Ethereal, yields None.
 */
using UnityEngine;

public class MGElementManager : MonoBehaviour {
	public static float[] DISRUPTED_MINISTUN_DURATION = new float[]{0.5f, 0.5f};
	public static float[] DISRUPTED_MINISTUN_COOLDOWN = new float[]{1f, 1f};

    public static ElementCounter GetCounterState(ElementType type1, ElementType type2) {
        switch (type1) {
            case ElementType.Fire:
                if (type2 == ElementType.Acid)
                    return ElementCounter.Stronger;
                if (type2 == ElementType.Ice)
                    return ElementCounter.Weaker;
                break;
            case ElementType.Ice:
                if (type2 == ElementType.Fire)
                    return ElementCounter.Stronger;
                if (type2 == ElementType.Electro)
                    return ElementCounter.Weaker;
                break;
            case ElementType.Electro:
                if (type2 == ElementType.Ice)
                    return ElementCounter.Stronger;
                if (type2 == ElementType.Acid)
                    return ElementCounter.Weaker;
                break;
            case ElementType.Acid:
                if (type2 == ElementType.Electro)
                    return ElementCounter.Stronger;
                if (type2 == ElementType.Fire)
                    return ElementCounter.Weaker;
                break;
            case ElementType.Ethereal:
                // Ethereal against Ethereal counts as Stronger from either side, since both
                // arguments match this case.
                if (type2 == ElementType.Ethereal)
                    return ElementCounter.Stronger;
                break;
        }
        return ElementCounter.None;
    }
}
