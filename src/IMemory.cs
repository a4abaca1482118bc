/*
 * Declares what every script value offers: number, string, boolean and group views, serialization
 * and copying.
 */
namespace December
{
    //一个基本的数据类型接口
    //数据类型:
    //  数组/结构体
    //  数字
    //  字符串
    public interface IMemory
    {
        Number64 AsNumber { get; }
        string AsString { get; }
        bool AsBoolean { get; }

        MGroup AsGroup { get; }

        string Serialize();
        IMemory Clone();
    }

}
