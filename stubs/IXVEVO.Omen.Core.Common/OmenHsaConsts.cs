// Stand-in for the overlay host's core library: the constants this project uses.
namespace IXVEVO.Omen.Core.Common
{
    public static class OmenHsaConsts
    {
        /// <summary>
        /// The part of the machine a reading is taken from.
        /// </summary>
        public enum SystemType
        {
            CPU
        }
    }
}
