/*
 * Mutable pair of an axis name and a target position, which are null and 0 until set.
 */
namespace Helper.Interfaces.HAL.PlateHandler
{
    public class TestMoveParam
    {
        private string m_axis;
        private float m_position;

        public string Axis
        {
            get { return m_axis; }
            set { m_axis = value; }
        }

        public float Position
        {
            get { return m_position; }
            set { m_position = value; }
        }
    }
}
