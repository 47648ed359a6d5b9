/*
 * Holds a property's base value beside the results of an expression, an animation and a coercion
 * applied on top of it. EffectiveValueEntry creates it and fills one slot for each modifier, and
 * slots it never sets stay null.
 */
namespace EmptyKeys.UserInterface
{
    class ModifiedValue
    {
        internal object BaseValue { get; set; }
        internal object ExpressionValue { get; set; }
        internal object AnimatedValue { get; set; }
        internal object CoercedValue { get; set; }
        internal ModifiedValue()
        {
        }

        internal ModifiedValue(object baseValue)
        {
            BaseValue = baseValue;
        }

    }
}
