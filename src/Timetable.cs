/*
 * Declares three enumerations: a set of states, a fill-or-outline box style and a comparison kind.
 */
namespace QuadaRa
{
    public enum State
    {
        Null,
        InitDriven,
        InitClash,
        Driven,
        Clash,
        Selected,
        TypeSelected
    }

    public enum BoxStyle
    {
        Fill,
        Outline
    }

    public enum TestType
    { 
        LessThan,
        GreaterThan,
        EqualTo
    }
}
