/*
 * Callback signatures for a radial menu selection and for the end of a wave.
 */
namespace SwarmClasses
{
	public delegate void RadialMenuEventHandler(int elementIndex, float angle);
    public delegate void WaveEndedEventHandler(int nextWaveNumber);
}
