/*
 * Tracks the scene's units by id, removes them at once or after a delay, and limits how many
 * players are shown. The lookup methods read one id-keyed dictionary. Remove disposes at once,
 * while DelayRemove takes the unit out of the dictionary immediately and parks it in a pending
 * list that Update counts down and disposes. While XXHotfixInfo reports InMain, player ids are
 * split between a shown and a hidden list: CheckShowCount places a new id, ChangeShowCount
 * rebalances the lists against the limit, and RemoveShowCount drops an id and lets a hidden player
 * move up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ETModel
{
	public class UnitComponent : Component
	{
		/// <summary>
		/// 显示个数.
		/// </summary>
		private int showCount__ = 0;
		public static UnitComponent Instance { get; private set; }
		private Dictionary<long, Unit> dict_unit__ = new Dictionary<long, Unit>();
		private List<RemoveInfo> list_delayRemove = new List<RemoveInfo>();

		//显示玩家列表
		private List<long> listShowPlayer__ = new List<long>();
		//隐藏玩家列表
		private List<long> listHidePlayer__ = new List<long>();

		public void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Update中处理延时删除
		/// </summary>
		public void Update()
		{
			if (list_delayRemove.Count == 0)
				return;
			// Walks backwards so RemoveAt(i) does not shift entries not yet visited; units already
			// disposed elsewhere are simply dropped from the list.
			for (int i = list_delayRemove.Count - 1; i >= 0; i--)
			{
				RemoveInfo info = list_delayRemove[i];
				if (info.RemoveUnit.IsDisposed)
                {
					list_delayRemove.RemoveAt(i);
					continue;
				}
				// Unscaled time keeps the countdown at real speed even when the time scale is
				// changed or zero.
				info.RemoveUnit.DisposeDelay -= Time.unscaledDeltaTime;
				if (info.RemoveUnit.DisposeDelay <= 0)
				{
					info.RemoveUnit.ColliderEnabled = false;
					info.RemoveUnit.CacheModel = info.CacheModel;
					info.RemoveUnit.Dispose();
					list_delayRemove.RemoveAt(i);
				}
			}
		}

		public void AddUnit(Unit unit)
		{
			// An existing id is overwritten, so the latest unit wins; this method does not dispose
			// the one it replaces.
			if (dict_unit__.ContainsKey(unit.Id))
			{
				dict_unit__[unit.Id] = unit;
			}
			else
			{
				dict_unit__.Add(unit.Id, unit);
			}
		}

		/// <summary>
		/// 获取unit.
		/// </summary>
		/// <returns>The unit.</returns>
		/// <param name="unitId">Unit identifier.</param>
		public Unit GetUnit(long unitId)
		{
			if (dict_unit__.ContainsKey(unitId))
			{
				return dict_unit__[unitId];
			}
			return null;
		}

	    public Dictionary<long, Unit> GetAllPlayerUnit()
	    {
	        Dictionary<long, Unit> dict = new Dictionary<long, Unit>();
	        foreach (var child in dict_unit__)
	        {
	            if (child.Value.UnitType == E_UnitType.Player ||
	                child.Value.UnitType == E_UnitType.MainPlayer)
	            {
	                dict.Add(child.Key,child.Value);
	            }
	        }
	        return dict;
	    }

	    public Dictionary<long, Unit> GetAllPlayerAndNpcUnit()
	    {
	        Dictionary<long, Unit> dict = new Dictionary<long, Unit>();
	        foreach (var child in dict_unit__)
	        {
	            if (child.Value.UnitType == E_UnitType.MainPlayer ||
	                child.Value.UnitType == E_UnitType.Player
	                || child.Value.UnitType == E_UnitType.NPC)
	            {
	                dict.Add(child.Key, child.Value);
	            }
	        }
	        return dict;
	    }

		/// <summary>
		/// 获取可选中的玩家id.
		/// </summary>
		/// <returns>The near player uint.</returns>
		public Dictionary<long, Player> GetNearPlayerUint(long id, float r)
		{
			Unit unit = null;

			Vector3 position = Vector3.zero;
			// An unknown id leaves the centre at the origin. Only Player units count, not
			// MainPlayer, and distance must be strictly below r: with r = 5 a player 4.9 away is
			// kept, one exactly 5 away is not.
			if (dict_unit__.TryGetValue(id, out unit))
			{
				position = unit.Position;
			}

			Dictionary<long, Player> dict = new Dictionary<long, Player>();
			foreach (var child in dict_unit__)
			{
				if (child.Value.UnitType == E_UnitType.Player)
				{
					if ((child.Value.Position - position).magnitude < r)
					{
						dict.Add(child.Key, child.Value as Player);
					}
				}
			}
			return dict;
		}

        /// <summary>
		/// 获取传送门.
		/// </summary>
		/// <returns>The transfer unit.</returns>
        public Unit GetTransfer()
        {
            foreach (var child in dict_unit__)
            {
                if (child.Value.UnitType == E_UnitType.Transfer)
                {
                    return child.Value;
                }
            }
            return null;
        }

		/// <summary>
		/// 销毁。
		/// </summary>
		/// <param name="unitId">Unit identifier.</param>
		public void Remove(long unitId, bool cacheTrigger = false)
		{
			if (dict_unit__.ContainsKey(unitId))
			{
				Unit unit = dict_unit__[unitId];
				unit.ColliderEnabled = false;
				if (unit.UnitType == E_UnitType.Player)
				{
					RemoveShowCount(unitId);
				}
				// The flag is stored on the unit before Dispose, so it is already set when
				// disposal runs.
				unit.CacheModel = cacheTrigger;
				unit.Dispose();
				dict_unit__.Remove(unitId);
			}
		}

		/// <summary>
		/// 延时销毁
		/// 注：延时销毁删除Module数据只能在Update中，不能协成
		/// </summary>
		/// <param name="unitId">Unit identifier.</param>
		public void DelayRemove(long unitId, bool cacheModel = false)
		{
			if (dict_unit__.ContainsKey(unitId))
			{
				Unit unit = dict_unit__[unitId];
				unit.ColliderEnabled = false;
				if (unit.UnitType == E_UnitType.Player)
				{
					RemoveShowCount(unitId);
				}
				// Die plays only when caching is requested and the unit is not already dead. The
				// unit then leaves the dictionary at once, so GetUnit stops finding it while
				// Update counts its DisposeDelay down.
				if (cacheModel && !unit.Death)
				{
					unit.Play("Die", 1f);
				}
				list_delayRemove.Add(new RemoveInfo(unit, cacheModel));
				dict_unit__.Remove(unitId);
			}
		}

		/// <summary>
		/// 客户端角色资源的释放，在player中销毁的时候调用。
		/// </summary>
		public void RemoveShowCount(long unitId)
		{
			// 战斗房中才做处理
			if (!XXHotfixInfo.Instance.InMain)
			{
				return;
			}

			// Freeing a shown slot calls ChangeShowCount, which can promote the oldest hidden
			// player into it.
			if (listShowPlayer__.Contains(unitId))
			{
				listShowPlayer__.Remove(unitId);
				ChangeShowCount();
			}
			if (listHidePlayer__.Contains(unitId))
			{
				listHidePlayer__.Remove(unitId);
			}
		}

		/// <summary>
		/// 检查人数是否已经超过上限，如果没有返回true。
		/// </summary>
		/// <returns><c>true</c> if this instance is show count; otherwise, <c>false</c>.</returns>
		/// <param name="unitId">Unit identifier.</param>
		public bool CheckShowCount(long unitId)
		{
			// 战斗房中才做处理
			if (!XXHotfixInfo.Instance.InMain)
			{
				return true;
			}

			// Outside InMain every unit is shown and neither list changes. With limit 3 and 3
			// already shown, a fourth id goes to the hidden list and false is returned.
			if (listShowPlayer__.Count < showCount__)
			{
				listShowPlayer__.Add(unitId);
				return true;
			}
			else
			{
				listHidePlayer__.Add(unitId);
				return false;
			}
		}

		/// <summary>
		/// 改变显示数量
		/// </summary>
		public void ChangeShowCount()
		{
			// The limit is refreshed even outside InMain, so later calls see the current value.
			showCount__ = XXHotfixInfo.Instance.ShowCount;

			// 战斗房中才做处理
			if (!XXHotfixInfo.Instance.InMain)
			{
				return;
			}

			if (listShowPlayer__.Count < showCount__)
			{
				while (listShowPlayer__.Count < showCount__)
				{
					if(listHidePlayer__.Count == 0)
					{
						break;
					}
					// Hidden ids are promoted from the front, oldest first; an id whose unit is
					// gone is dropped without taking a slot.
					Unit unit = GetUnit(listHidePlayer__[0]);
					listHidePlayer__.RemoveAt(0);
					if (unit == null)
					{
						continue;
					}
					unit.Show = true;
					unit.ColliderEnabled = true;
					listShowPlayer__.Add(unit.Id);
				}
			}
			else if (showCount__ < listShowPlayer__.Count)
			{
				while (showCount__ < listShowPlayer__.Count)
				{
					if(listShowPlayer__.Count == 0)
					{
						break;
					}
					// Demotion also takes from the front, so the earliest shown players are hidden
					// first: limit 3 with 5 shown hides the first two.
					Unit unit = GetUnit(listShowPlayer__[0]);
					listShowPlayer__.RemoveAt(0);
					if (unit == null)
					{
						continue;
					}
					unit.Show = false;
					unit.ColliderEnabled = false;
					listHidePlayer__.Add(unit.Id);
				}
			}
		}

		/// <summary>
		/// 清空。
		/// </summary>
		public void Clear()
		{
			// Disposes from a copy so the dictionary is not enumerated during disposal, then
			// empties pending removals and both visibility lists.
			foreach (Unit unit in dict_unit__.Values.ToArray())
			{
				unit.Dispose();
			}
			dict_unit__.Clear();

			foreach (RemoveInfo info in list_delayRemove)
			{
				info.RemoveUnit.Dispose();
			}
			list_delayRemove.Clear();

			listShowPlayer__.Clear();
			listHidePlayer__.Clear();
		}

		public override void Dispose()
		{
			if (IsDisposed)
			{
				return;
			}
			base.Dispose();
			Clear();
			Instance = null;
		}

		/// <summary>
		/// Pairs a unit awaiting delayed disposal with the cache flag to apply when it is disposed.
		/// </summary>
		private class RemoveInfo
		{
			public Unit RemoveUnit;
			public bool CacheModel;
			public RemoveInfo(Unit unit, bool cacheModel)
			{
				RemoveUnit = unit;
				CacheModel = cacheModel;
			}
		}
	}
}
