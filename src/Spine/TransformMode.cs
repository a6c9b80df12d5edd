/*
 * Transform modes as bit flags; OnlyTranslation, 7, contains every bit the other members use.
 */
using System;

namespace Spine
{
    [Flags]
    public enum TransformMode
    {
        Normal = 0,
        OnlyTranslation = 7,
        NoRotationOrReflection = 1,
        NoScale = 2,
        NoScaleOrReflection = 6,
    }
}
