/*
 * Keeps a single static eContext value that any code can read or replace.
 */
namespace Belmerio
{
    public class Context
    {
        static public eContext Current { get; set; }
    }
}
