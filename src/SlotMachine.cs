/*
 * Shows a number as a row of rolling digit slots. InitSlotMachine reuses the template slot as the
 * first digit and clones the others beside it. Run splits the number into digits and starts every
 * slot. The machine counts slots between their rolling start and end callbacks, so it knows when
 * all of them have stopped.
 */
using UnityEngine;

public class SlotMachine : MonoBehaviour 
{
	public GameObject goSlotMachineNumTemplate;

	private NumSlot[] slotMachineNums;
	
	public NumSlot.VoidDelegate OnSlotMachineStart;
	public NumSlot.VoidDelegate OnSlotMachineStop;

	public float numSpaceX = 50f;

	public float rollNumInterval = 0.5f;

	public bool IsRunning
	{
		get { return 0 < rollingNumSlotCount; }
	}

	/// <summary>
	/// Incremented by each slot's start callback and decremented by its end callback; zero means
	/// idle.
	/// </summary>
	private int rollingNumSlotCount = 0;

	public void InitSlotMachine(int slotNum)
	{
		slotMachineNums = new NumSlot[slotNum];
		for (int i = 0; i < slotMachineNums.Length; i++)
		{
			if (i == 0)
			{
				slotMachineNums[i] = goSlotMachineNumTemplate.GetComponent<NumSlot>();
				slotMachineNums[i].isMute = false;
			}
			else
			{
				// Each clone copies slot 0 and is offset numSpaceX * i along x, e.g. slot 3 sits
				// 150 units to the right with the default spacing. Only slot 0 keeps sound.
				slotMachineNums[i] = NGUITools.AddChild(this.gameObject, slotMachineNums[0].gameObject). GetComponent<NumSlot>();
				Vector3 pos = slotMachineNums[0].transform.localPosition;
				pos.x += numSpaceX * i;
				slotMachineNums[i].transform.localPosition = pos;
				slotMachineNums[i].isMute = true;
			}
			
			slotMachineNums[i].SetCurrentNum(0);
			slotMachineNums[i].gameObject.name = "SlotNum" + i;
			slotMachineNums[i].OnRollingStart = OnSingleNumStartRolling;
			slotMachineNums[i].OnRollingEnd = OnSingleNumStopRolling;
		}
	}

	public void Run(int num)
	{
		if (IsRunning)
		{
			Debuger.Log("Slot Machine is running, cannot start again.");
			return;
		}

		for (int i = 0; i < slotMachineNums.Length; i++)
		{
			// Digits are taken from the right: the last slot gets num % 10 first. For example, 472
			// on three slots gives 2, 7 and 4 to slots 2, 1 and 0. Start delay grows left to
			// right, while roll delay grows right to left.
			int idx = slotMachineNums.Length - 1 - i;
			slotMachineNums[idx].startDelay = idx * 0.2f;
			slotMachineNums[idx].rollDelay = i * rollNumInterval;
			slotMachineNums[idx].StartRoll(num % 10);
			num /= 10;
		}

		if (OnSlotMachineStart != null)
			OnSlotMachineStart();

		for (int i = 0; i < slotMachineNums.Length; i++)
		{
			slotMachineNums[i].StopFlashAnim();
		}
	}

	private void OnSingleNumStartRolling()
	{
		rollingNumSlotCount++;
	}

	private void OnSingleNumStopRolling()
	{
		rollingNumSlotCount--;
		// OnSlotMachineStop fires only when the last rolling slot ends; then every slot loops its
		// flash and the UI sound plays.
		if (0 == rollingNumSlotCount && OnSlotMachineStop != null)
			OnSlotMachineStop();

		if (0 == rollingNumSlotCount)
		{
			for (int i = 0; i < slotMachineNums.Length; i++)
			{
				slotMachineNums[i].PlayFlashAnimLoop();
			}
			GameApp.GetAudioManager().PlayUIAudio("100", 0f);
		}
	}
}
