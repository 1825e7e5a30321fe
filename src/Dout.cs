namespace GarminEfficiency {

    /// <summary>
    /// The debug output switch, one instance for the whole program.
    /// </summary>
    public class Dout {
        private static Dout instance = new Dout();

        /// <summary>
        /// True while debug output is wanted.
        /// </summary>
        public bool Active;

        private Dout()
        {
        }

        /// <summary>
        /// Returns the single instance.
        /// </summary>
        public static Dout Instance()
        {
            return instance;
        }
    }
}
