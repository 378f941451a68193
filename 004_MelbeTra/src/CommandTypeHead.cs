/*
 * One display entry holds text Content with its start Postion and Length in the source data; the
 * enum names three kinds of application data.
 */
namespace MelbeTra
{
    public enum ApplicationTyep
    {
        CommandStrType,BitsType,OtherType
    }
    public struct CommandTypeHead
    {
        public string Content;
        public int Postion;
        public int Length;
    }
}
