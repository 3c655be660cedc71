/*
 * Validator that rebuilds the data distribution trees and returns one of them by TreeTypes value.
 */
using Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	public interface IDataDistributionService : IValidator
	{
		void UpdateApplicationTrees();

		ITree GetTree(TreeTypes etype);
	}
}
