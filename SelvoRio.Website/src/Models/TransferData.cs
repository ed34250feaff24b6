/*
 * Pairs an untyped request object with an untyped payload; neither property limits what can be
 * stored.
 */
using System.Linq;

namespace SelvoRio.Models
{
    // ----------------------- Transfer from dot net to JS Model ----------------------
    public class TransferData
    {
        public object Request { get; set; }
        public object ThisCameFromDotNET { get; set; }
    }
}
