namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface IPSSData	

    //##ModelId=476A08D90249
	/// <summary>
	/// Schnittstelle zu Pssdaten, die von der Präsentaitonsschicht benötigt werden.
	/// </summary>
	public interface IPSSData
	{
        #region Properties

        //##ModelId=4770BB8A0293
		/// <summary>
		/// Pssid.
		/// </summary>
		int ID				{get;}

        //##ModelId=476A34920271
		/// <summary>
		/// Stabilitätsgrenze.
		/// </summary>
		double Limit		{get;}

        //##ModelId=476A3494024D
		/// <summary>
		/// Name
		/// </summary>
		string Name			{get;}
        #endregion
	}

    #endregion
}
