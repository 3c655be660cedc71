// Stand-in for the native SSI client's formula (036 ManagedFormula, the C++/CLI wrapper of a function of the
// SSI function library; left out with the rest of 036). It is compiled into SiguardUI beside the SSI client
// stand-in. A formula channel is computed here from the function of the UI's PDP configuration (Functions):
// for each timestamp at which all its measurements have a value (analog value, phasor magnitude), the
// function's formula text is evaluated by System.Data's expression engine, the formula's variables taken in
// the order they first appear for the measurements in the editor's order, and scaled by the factor.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Energy.Siguard.UI.Domain.Services;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.SSIManagedWrapper
{
    public class ManagedFormula : IxFormula
    {
        private readonly long _id;
        private readonly int _functionId;
        private readonly string _formula;
        private readonly List<ParamData> _Parameter;

        public ManagedFormula(long Id, int FunctionId, IEnumerable<ParamData> Parameter)
        {
            _id = Id;
            _functionId = FunctionId;
            _formula = new ConfigurationService().FunctionList.Find(f => f.FunctionId == FunctionId).Formula;
            _Parameter = new List<ParamData>(Parameter);
        }

        public string Name() { return _formula; }
        public long ChannelId() { return _id; }
        public int FunctionId() { return _functionId; }
        public IEnumerable<ParamData> Parameter() { return _Parameter; }
        public eChannelDataType ChannelDataType() { return eChannelDataType.Analog; }

        public IEnumerable<long> ParameterChannelIds()
        {
            return _Parameter.Where(p => p.ParamType == ParamTypeEnum.MEASUREMENT_ID).Select(p => p.ParamMeasID).ToList();
        }

        public IDictionary<long, IxChannelData> Invoke(IEnumerable<long> timestamps, IxChannelDataContainer arguments)
        {
            List<long> channels = ParameterChannelIds().ToList();
            double factor = _Parameter.Where(p => p.ParamType == ParamTypeEnum.FACTOR).Aggregate(1.0, (f, p) => f * p.ParamFactor);
            DataTable table = new DataTable();
            foreach (string variable in Regex.Matches(_formula, @"[A-Za-z_]\w*").Cast<Match>().Select(m => m.Value).Distinct())
                table.Columns.Add(variable, typeof(double));
            DataColumn result = table.Columns.Add(null, typeof(double), _formula);
            Dictionary<long, IxChannelData> calculated = new Dictionary<long, IxChannelData>();
            foreach (long time in timestamps)
            {
                IDictionary<long, IxChannelData> values = arguments.Values(time);
                if (channels.All(values.ContainsKey))
                {
                    DataRow row = table.Rows.Add(channels.Select(c => (object)values[c].Value).ToArray());
                    calculated[time] = new AnalogChannelData(_id, time, (double)row[result] * factor, 0, 0);
                }
            }
            return calculated;
        }
    }
}
