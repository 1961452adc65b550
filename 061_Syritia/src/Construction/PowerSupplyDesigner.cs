namespace Syritia.Construction
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Syritia.Atom;
	using Syritia.Common;
	using Syritia.ObjectStore;
	using Syritia.ObjectStore.DomainObjects;
	using Syritia.Recommendation;

	/// <summary> Базовый класс для дизайнера электроснабжения, от которого должны наследоваться все дизайнеры проектов.
	/// </summary>
	public abstract class PowerSupplyDesigner : IPowerSupplyDesigner
	{
		/// <summary> Действие по вставке элементов в существующий список.
		/// </summary>
		/// <param name="units"> Устройства для вставки. </param>
		/// <param name="precedingUnit"> Предыдущее устройство в списке. При равенстве <see langword="null"/>,
		///			добавляются в конец. </param>
		protected abstract void AddUnits(IReadOnlyList<IElectricalUnit> units, IElectricalUnit precedingUnit);

		/// <summary> Действие, определяющее, можно ли удалить указанные устройства.
		/// </summary>
		protected abstract IResult CanRemoveUnits(IList<IElectricalUnit> units);

		/// <summary> Определяет, можно ли переместить оборудование, следуя заданной логике
		///			ограничений. </summary>
		protected abstract IResult CanMoveUnits(IList<IElectricalUnit> units, IElectricalUnit precedingUnit);

		/// <summary> Определяет, можно ли заменить исходное оборудование новым, с учётом заданной
		///				логики ограничений. </summary>
		protected abstract IResult CanReplaceUnits(IList<IElectricalUnit> units, IList<IElectricalUnit> newUnits);

		/// <summary> Выполняет операцию замены указанного оборудования.
		/// <para> Добавляет, перемещает и удаляет устройства в спецификацию, выполняет дополнительные операции с
		/// электрическими сетями. </para> </summary>
		/// <param name="units"> Устаревшие устройства. </param>
		/// <param name="newUnits"> Новые устройства. </param>
		protected abstract void ReplaceUnits(IList<IElectricalUnit> units, IList<IElectricalUnit> newUnits);

		/// <summary> Возвращает блок, после которого следует добавлять устройство.
		/// </summary>
		/// <param name="precedingDevice"> Предшествующее устройство, принадлежащее спецификации участка. </param>
		/// <returns> Экземпляр блока; <see langword="null"/> для вставки устройства в конец списка участка. </returns>
		protected abstract IElectricalUnit GetPrecedingUnit(IDevice precedingDevice);

		/// <summary> Инициализирует класс.
		/// </summary>
		/// <param name="constructor"> Конструктор объектов домена. </param>
		/// <param name="productRecommendation"> Объект продуктовой рекомендации. </param>
		/// <param name="notificationHandler"> Обработчик уведомлений для сообщения об ошибках. </param>
		/// <param name="supply"> Тип независимой фазы, который управляет сетью. </param>
		/// <param name="equipmentArea"> Зона с оборудованием. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="supply"/> — пустая ссылка. </exception>
		protected PowerSupplyDesigner(
			IConstructor constructor,
			IProductRecommendation productRecommendation,
			INotificationHandler notificationHandler,
			string supply,
			IEquipmentArea equipmentArea)
		{
			// Supply is checked eagerly because every device-to-unit lookup below filters by it.
			if (supply == null)
				throw new ArgumentNullException(nameof(supply));
			Constructor = constructor;
			ProductRecommendation = productRecommendation;
			Supply = supply;
			EquipmentArea = equipmentArea;
			// The cast assumes the equipment area also implements IDomainObject; if it does not,
			// construction throws InvalidCastException.
			Document = ((IDomainObject) equipmentArea).Document();
		}

		/// <summary> Тип независимой фазы, который управляет сетью.
		/// </summary>
		protected string Supply { get; }

		/// <summary> Зона с оборудованием.
		/// </summary>
		protected IEquipmentArea EquipmentArea { get; }

		/// <summary> Документ, которому принадлежит <see cref="EquipmentArea"/>.
		/// </summary>
		protected IObjectStoreDocument Document { get; }

		/// <summary> Конструктор объектов домена.
		/// </summary>
		protected IConstructor Constructor { get; }

		/// <summary> Продуктовая рекомендация.
		/// </summary>
		protected IProductRecommendation ProductRecommendation { get; }

		/// <summary> Зона с оборудованием может быть как единым (интегрированным) проектом, так и филиалом,
		///				каждый из которых обрабатывается по-своему.
		/// </summary>
		/// <remarks> Тем не менее, в большинстве объектов этот функционал используется для получения родительского
		///				проекта филиала. </remarks>
		protected IEquipmentArea Plant => ((IDomainObject) EquipmentArea).Plant();

		/// <summary> Добавляет указанное устройство после другого устройства.
		/// </summary>
		/// <param name="device"> Добавляемое устройство. </param>
		/// <param name="precedingDevice"> Устройство, которое наследует входную нагрузку для спецификации. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="device"/> — пустая ссылка. </exception>
		public void Add(IDevice device, IDevice precedingDevice)
		{
			if (device == null)
				throw new ArgumentNullException(nameof(device));
			AddDevice(device, precedingDevice);
		}

		public void Add(IElectricalUnit unit)
		{
			if (unit == null)
				throw new ArgumentNullException(nameof(unit));
			// Only a unit not yet in any network may be added this way; it is appended at the end,
			// since the preceding unit is null.
			if (unit.Network != null)
				throw new ArgumentException("Already assigned to an electrical network.", nameof(unit));
			AddUnits(new[] { unit }, null);
		}

		/// <summary> Определяет, можно ли удалять заданные устройства.
		/// </summary>
		/// <param name="devices"> Удаляемые устройства. </param>
		public IResult CanRemove(IEnumerable<IDevice> devices)
		{
			if (devices == null)
				throw new ArgumentNullException(nameof(devices));
			return CanRemoveDevices(devices.ToArray());
		}

		/// <summary> Удаляет указанные устройства.
		/// </summary>
		/// <param name="devices"> Удаляемые устройства. </param>
		public void Remove(IEnumerable<IDevice> devices)
		{
			if (devices == null)
				throw new ArgumentNullException(nameof(devices));
			RemoveDevices(devices.ToArray());
		}

		/// <summary> Определяет, можно ли переместить спецификацию устройства.
		/// </summary>
		/// <param name="devices"> Перемещаемые устройства. </param>
		/// <param name="precedingDevice"> Устройство, которое наследует входную нагрузку для спецификации. </param>
		public IResult CanMove(IEnumerable<IDevice> devices, IDevice precedingDevice)
		{
			if (devices == null)
				throw new ArgumentNullException(nameof(devices));
			// Unlike Add, a move always needs a preceding device, so null is rejected here rather
			// than meaning "append at end".
			if (precedingDevice == null)
				throw new ArgumentNullException(nameof(precedingDevice));
			return CanMoveDevices(devices.ToArray(), precedingDevice);
		}

		/// <summary> Определяет, можно ли заменить спецификацию устройства.
		/// </summary>
		/// <param name="oldDevices"> Заменяемые устройства. </param>
		/// <param name="newDevices"> Новые устройства. </param>
		public IResult CanReplace(IEnumerable<IDevice> oldDevices, IEnumerable<IDevice> newDevices)
		{
			if (oldDevices == null)
				throw new ArgumentNullException(nameof(oldDevices));
			if (newDevices == null)
				throw new ArgumentNullException(nameof(newDevices));
			// Old and new devices are paired by position. The new sequence must have at least as
			// many items as the old one, or indexing throws; extra new devices are ignored.
			return CanReplaceDevices(oldDevices.ToArray(), newDevices.ToArray());
		}

		/// <summary> Замещает старую спецификацию устройств новой.
		/// </summary>
		/// <param name="oldDevices"> Заменяемые устройства. </param>
		/// <param name="newDevices"> Новые устройства. </param>
		public void Replace(IEnumerable<IDevice> oldDevices, IEnumerable<IDevice> newDevices)
		{
			if (oldDevices == null)
				throw new ArgumentNullException(nameof(oldDevices));
			if (newDevices == null)
				throw new ArgumentNullException(nameof(newDevices));
			ReplaceDevices(oldDevices.ToArray(), newDevices.ToArray());
		}


		/// <summary> Создает объект сети с использованием предыдущих созданных сетей, когда это возможно.
		/// </summary>
		/// <param name="name"> Желаемое имя сети. </param>
		/// <param name="ambiguous"> Указывает, создавать ли однозначное имя, добавляя в название сети внутренний
		///				идентификатор. </param>
		/// <returns> Сеть электроснабжения. </returns>
		protected IElectricalNetwork CreateNetwork(string name, bool ambiguous = false)
		{
			IElectricalNetwork network;
			// A recycled network is reused before a new one is created. Either way the requested
			// name is applied, so a reused network never keeps its old name.
			if (!EquipmentArea.Recycler.TryGet<IElectricalNetwork>(out network))
				network = Document.CreateObject<IElectricalNetwork>(name);
			else
				network.Name = name;
			// When the flag is set, the network's Id is appended in braces, so two networks with
			// the same name still get distinct names; Id 7 gives "Main{7}".
			if (ambiguous)
				network.Name = name + "{" + network.Id + "}";
			return network;
		}

		void AddDevice(IDevice device, IDevice precedingDevice)
		{
			IElectricalUnit precedingUnit = null;
			if (precedingDevice != null)
				precedingUnit = GetPrecedingUnit(precedingDevice);
			var units = device.GetElectricalUnits(Supply).ToList();
			AddUnits(units, precedingUnit);
		}

		IResult CanRemoveDevices(IList<IDevice> devices)
		{
			var units = devices.SelectMany(device => device.GetElectricalUnits(Supply)).ToList();
			return CanRemoveUnits(units);
		}

		void RemoveDevices(IList<IDevice> devices)
		{
			var query = devices.SelectMany(device => device.GetElectricalUnits(Supply));
			// The units are materialized first because network.Remove changes the collections the
			// lazy query could enumerate. Units without a network are skipped.
			foreach (var item in query.ToList())
			{
				var network = item.Network;
				if (network != null)
				{
					network.Remove(item);
					// A network left with no units is detached from its equipment area and handed
					// to the recycler, where CreateNetwork can reuse it later.
					if (network.Units.Count == 0)
					{
						network.EquipmentArea.Aspects.Remove(network);
						EquipmentArea.Recycler.Add(network);
					}
				}
			}
		}

		IResult CanMoveDevices(IList<IDevice> devices, IDevice precedingDevice)
		{
			var precedingUnit = GetPrecedingUnit(precedingDevice);
			var query = devices.SelectMany(item => item.GetElectricalUnits(Supply));
			var units = query.ToList();
			return CanMoveUnits(units, precedingUnit);
		}

		IResult CanReplaceDevices(IList<IDevice> devices, IList<IDevice> newDevices)
		{
			IResult result = Result.OK;
			int k = 0;
			foreach (var oldDevice in devices)
			{
				var units = oldDevice.GetElectricalUnits(Supply).ToList();
				var newUnits = newDevices[k++].GetElectricalUnits(Supply).ToList();
				result = CanReplaceUnits(units, newUnits);
				// The check stops at the first failing pair and returns that result. An empty old
				// list returns Result.OK.
				if (!result.OK)
					break;
			}
			return result;
		}

		void ReplaceDevices(IList<IDevice> devices, IList<IDevice> newDevices)
		{
			var k = 0;
			// Each pair is replaced independently with no feasibility check here; callers are
			// expected to have called CanReplace first. A failure partway leaves the earlier pairs
			// already replaced.
			foreach (var oldDevice in devices)
			{
				var units = oldDevice.GetElectricalUnits(Supply).ToList();
				var newUnits = newDevices[k++].GetElectricalUnits(Supply).ToList();
				ReplaceUnits(units, newUnits);
			}
		}
	}
}
