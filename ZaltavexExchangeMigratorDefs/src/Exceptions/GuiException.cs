/*
 * A serializable exception that carries only a message; its GetObjectData override adds nothing
 * and just defers to the base serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Zaltavex.ExchangeMigratorDefs.Exceptions
{
    [Serializable]
    public class GuiException : Exception
    {
        public GuiException(string message) : base(message)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
