/*
 * An exception type that carries no message or data of its own; only its type tells it apart.
 */
using System;

namespace Wpfs.Yicangs 
{
    public class Pohuaiyicang:Exception
    {
        public Pohuaiyicang()
        {

        }
    }
}
