/*
 * Declares abstract operations over IMemory values (pop, push, reads by reference or by value,
 * writes), a working path and debug output; InteropBase holds one access object.
 */
namespace December
{
    public abstract class DecemberAccess
    {
        public abstract IMemory Pop();
        public abstract void Push(IMemory p);
        public abstract IMemory ReadReference(IMemory target);
        public abstract IMemory ReadValue(IMemory target);
        public abstract void Write(IMemory target, IMemory value);
        public abstract string WorkPath();

        public abstract void PrintDebug(string message);
    }

    public abstract class InteropBase
    {
        public DecemberAccess Access;
    }
}
