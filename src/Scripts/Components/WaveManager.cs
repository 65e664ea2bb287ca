// Keeps count of the wave being played
public class WaveManager
{
	int m_waveNumber;

	public int getWaveNumber()
	{
		return m_waveNumber;
	}

	public void setWaveNumber(int waveNumber)
	{
		m_waveNumber = waveNumber;
	}

	public void incrementWaveNumber()
	{
		m_waveNumber++;
	}
}
