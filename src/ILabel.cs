namespace VELNELIA.VALDEZO
{
    /// <summary>
    /// 标签
    /// </summary>
    public interface ILabel
    {
        LabelMode mode { get; }
        LabelDirection direction { get; }
        string text { get; }
    }

    /// <summary>
    /// 标签所在的场景(主界面或房间)
    /// </summary>
    public enum LabelMode
    {
        Main,
        Room
    }

    /// <summary>
    /// 标签箭头的方向
    /// </summary>
    public enum LabelDirection
    {
        Up,
        Down,
        Left,
        Right,
        AutoH,
        AutoV
    }
}
