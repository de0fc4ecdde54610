namespace VELNELIA.VALDEZO {

    /// <summary>
    /// 控制模式
    /// </summary>
    public enum UControlMode {
        /// <summary>
        /// 环绕(围绕目标点旋转、缩放、平移)
        /// </summary>
        Orbit,
        /// <summary>
        /// 行走(第一人称)
        /// </summary>
        Walk
    }
}
