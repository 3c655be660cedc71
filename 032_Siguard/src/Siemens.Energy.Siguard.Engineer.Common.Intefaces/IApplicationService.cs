using System.Collections;
using System.Collections.Generic;
using Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	/// <summary>
	/// Application trees plus the same duplicate checks that IConfigData offers, with IDs passed as
	/// strings.
	/// </summary>
	public interface IApplicationService: IValidator
	{
		void UpdateApplicationTrees();

		string InsertNodeIntoApplicationTree(string sWhereIAm, TreeTypes etype);

		ITree GetTree(TreeTypes etype);

		/// <summary>
		/// new hides IValidator's member with this signature. The overload below addresses a PMU by
		/// internal PDC server ID and index.
		/// </summary>
		new IEnumerable<ValidationInfo> Validate_item(TreeTypes tt, uint ID);

		IEnumerable<ValidationInfo> Validate_item(TreeTypes tt, int internalpdcServerId, int pmu_index);

		bool PDCServerNameIsDuplicate(string name, string internalpdcServerId);

		bool PDCInternalNameIsDuplicate(string name, string internalpdcServerId);

		/// <summary>
		/// PMUServerIDIsDuplicate below takes pmuServerId first, the reverse of IConfigData's
		/// order.
		/// </summary>
		bool PDCServerIDIsDuplicate(string id, string internalpdcServerId);

		/// <summary>
		/// check is new station name is duplicate under the specified pdc node
		/// </summary>
		bool PMUStationNameIsDuplicate(string stationname, string internalpdcServerId, string pmuinarray);

		/// <summary>
		/// check if new pmu server id is duplicated under the specified pdc node
		/// </summary>
		bool PMUServerIDIsDuplicate(string pmuServerId, string internalpdcServerId, string pmuinarray);

		int ExtractinternalPDCServerID(string s);
		int ExtractIndex4PMUServer(string s);
		}
}
