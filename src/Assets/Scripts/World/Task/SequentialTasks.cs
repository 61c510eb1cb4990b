/*
 * Runs a queue of map tasks one after another and moves the camera to each task's stage when it
 * changes. Prepare must come before Execute, because Execute empties the queue as it runs, and a
 * second Execute does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace World
{
	public class SequentialTasks : World_Task
	{
		Queue<World_Task> mTasks = new Queue<World_Task>();

		public SequentialTasks(World_MapRoot map) : base(map)
		{
		}

		public override void Prepare()
		{
			foreach (var task in mTasks)
			{
				task.Prepare();
			}
		}

		public override int StartingStage
		{
			// Returns the first positive StartingStage in queue order. For tasks reporting 0, 7
			// and 9 it returns 7; it returns 0 when none is positive.
			get
			{
				// 先行してステージ番号をリザーブさせておく
				foreach (var task in mTasks)
				{
					var stage = task.StartingStage;
					if (stage > 0)
					{
						return stage;
					}
				}
				return 0;
			}
		}

		public override IEnumerator Execute(EX2D_GUIController gui)
		{
			if (mTasks.Count == 0)
			{
				yield break;
			}

			var currentStage = StartingStage;
			if (currentStage > 0)
			{
				// The one-argument overload is called directly, not run as a coroutine, to set the
				// start position before any task runs.
				mMap.CenteringStage(currentStage);
			}
			while (mTasks.Count > 0)
			{
				var task = mTasks.Dequeue();
				var startingStage = task.StartingStage;
				// The camera moves, with a 0.5 s duration, only when the task reports a stage and
				// that stage differs from the current one.
				if (startingStage > 0 && currentStage != startingStage)
				{
					currentStage = startingStage;
					yield return gui.StartCoroutine(mMap.CenteringStage(startingStage, 0.5f));
				}
				yield return gui.StartCoroutine(task.Execute(gui));
			}
		}

		public void Add(World_Task task)
		{
			mTasks.Enqueue(task);
		}
	}
}
