using System;

namespace DigitalControls
{
    /// <summary>
    /// 数字方向
    /// </summary>
    public enum DigitDir
    {
        RIGHT,
        UPRIGHT,
        UP,
        UPLEFT,
        LEFT,
        DOWNLEFT,
        DOWN,
        DOWNRIGHT,
        TOTAL
    };

    /// <summary>
    /// 数字类型
    /// </summary>
    public enum DigitType
    {
        DIGIT_4WAYS,
        DIGIT_8WAYS
    };

    /// <summary>
    /// Button Event Type
    /// </summary>
    [Serializable]
    public enum DigitButtonEvent
    {
        TouchDown,
        Touch,
        TouchUp
    };

    /// <summary>
    /// Movement direction axes
    /// </summary>
    [Flags]
    public enum ControlMovementDirection
    {
        Horizontal = 1,
        Vertical = 2,
        Both = 3
    };
}
