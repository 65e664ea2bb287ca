/*
 * Keeps the last five Vector3 samples in a ring buffer and checks whether the sign of x or y flips
 * between every pair of consecutive samples. addItem overwrites the oldest slot, while dumpHistory
 * and both detectors walk from newest to oldest starting at m_currIndex.
 */
using UnityEngine;

public class DataLogger {

	private const int k_listCapacity = 5;
	/// <summary>
	/// Index of the next slot to write, which is also the oldest sample once the buffer has filled.
	/// </summary>
	private int m_currIndex = 0;
	private Vector3[] m_list = new Vector3[k_listCapacity];

	public void reset()
	{
		m_currIndex = 0;
		for(int i=0; i<k_listCapacity; i++)
		{
			m_list[i] = Vector3.zero;
		}
	}

	public void addItem(Vector3 v)
	{
		m_list[m_currIndex++] = v;
		if(m_currIndex == k_listCapacity)
		{
			m_currIndex = 0;
		}
	}
	
	public void dumpHistory()
	{
		int i = m_currIndex;
		for(int count=0; count<k_listCapacity; count++)
		{
			--i;
			if(i==-1)
			{
				i = k_listCapacity-1;
			}
			Debug.Log(m_list[i]);
		}
	}

	public bool detectAlternatingXPositionPolarity()
	{
		// Five samples give at most four changes, so true means every neighbouring pair differs in
		// sign: x values of 1, -1, 2, -3, 4 give 4. Zero counts as not positive, so a freshly
		// reset buffer gives 0.
		int numApparentAlternations = 0;
		bool lastPositionPolarity = false;
		bool temp;


		int i = m_currIndex;
		for(int count=0; count<k_listCapacity; count++)
		{
			--i;
			if(i==-1)
			{
				i = k_listCapacity-1;
			}
			if(count == 0)
			{
				lastPositionPolarity = m_list[i].x > 0;
			} else
			{
				temp = lastPositionPolarity;
				lastPositionPolarity = m_list[i].x > 0;
				if(temp != lastPositionPolarity)
				{
					numApparentAlternations++;
				}
			}
		}

		if(numApparentAlternations == 4)
		{
			return true;
		}
		return false;
	}

	public bool detectAlternatingYPositionPolarity()
	{
		int numApparentAlternations = 0;
		bool lastPositionPolarity = false;
		bool temp;


		int i = m_currIndex;
		for(int count=0; count<k_listCapacity; count++)
		{
			--i;
			if(i==-1)
			{
				i = k_listCapacity-1;
			}
			if(count == 0)
			{
				lastPositionPolarity = m_list[i].y > 0;
			} else
			{
				temp = lastPositionPolarity;
				lastPositionPolarity = m_list[i].y > 0;
				if(temp != lastPositionPolarity)
				{
					numApparentAlternations++;
				}
			}
		}
		if(numApparentAlternations == 4)
		{
			return true;
		}
		return false;
	}

}
