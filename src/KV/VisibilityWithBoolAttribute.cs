using System;

namespace KV
{
    /// <summary>
    /// 检视面板特性：字段只在同一脚本的 bool 字段 boolName 等于 value 时显示（仅编辑器里有意义）
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class VisibilityWithBoolAttribute : Attribute
    {
        public VisibilityWithBoolAttribute(string boolName, bool value)
        {
        }
    }
}
