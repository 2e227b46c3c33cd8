namespace StackIt.Code
{
    /// <summary>
    /// The pad's buttons as g_Controller reads them: LT and RT are the triggers, LTCLICK and
    /// RTCLICK the stick clicks, LTUP to RTRIGHT the directions of the left and right sticks.
    /// </summary>
    public enum Button
    {
        A, B, X, Y, LB, RB, LT, RT,
        DUP, DLEFT, DDOWN, DRIGHT, START, BACK,
        LTCLICK, RTCLICK,
        LTUP, LTLEFT, LTDOWN, LTRIGHT,
        RTUP, RTLEFT, RTDOWN, RTRIGHT,
    }
}
