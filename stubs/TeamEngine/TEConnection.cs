// Stand-in for the TeamEngine messenger's client connection (TeamEngine.Messenger.TEConnection):
// the messenger is not running here, so no account is ever requested through it.
namespace TeamEngine.Messenger
{
    public class TEConnection
    {
        /// <summary>
        /// The account the messenger asks the program to open; null while no request is made.
        /// </summary>
        public static TERequestAccount RequestAccount
        {
            get { return null; }
        }
    }

    /// <summary>
    /// An account requested through the messenger, by taxpayer number.
    /// </summary>
    public class TERequestAccount
    {
        public string Nsrsbm;
    }
}
