namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    using System.Collections.Generic;

    using Interfaces;

    using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

    /// <summary>
    /// What the Engineer edits on the properties of a geo item besides what the UI reads of them:
    /// coordinates picked on the map and the validation of the item.
    /// </summary>
    public partial class GeoItemProperties
    {
        /// <summary>
        /// Places a coordinate picked on the map: index -99 creates it after the selected coordinate
        /// (at the end when none is selected); otherwise it replaces the coordinate at index.
        /// </summary>
        public virtual void AddCoordinate(int index, IxGpsData GpsData, int selection)
        {
            if (index == -99)
            {
                this.AddCoordinate(selection < 0 ? -1 : selection + 1, GpsData);
            }
            else if (index >= 0 && index < this._gps.Count)
            {
                this._gps[index] = GpsData.ToKmlString();
            }
        }

        /// <summary>
        /// Creates a new coordinate (0,0,0) at index, to be defined on the map or in the table.
        /// </summary>
        public virtual void CreateCoordinate(int index)
        {
            this.AddCoordinate(index, new GPSData());
        }

        public virtual List<ValidationInfo> Validate()
        {
            List<ValidationInfo> result = new List<ValidationInfo>();
            if (this._id.Length == 0)
            {
                result.Add(
                    new ValidationInfo(
                        eValidationMsgType.Error, eValidationTopic.eGraphics, "No Id on Graphics Element"));
            }

            if (this._name.Length == 0)
            {
                result.Add(
                    new ValidationInfo(
                        eValidationMsgType.Error,
                        eValidationTopic.eGraphics,
                        "No Name on Graphics Element with Id: " + this._id));
            }

            if (this._gps.Count == 0)
            {
                result.Add(
                    new ValidationInfo(
                        eValidationMsgType.Warning,
                        eValidationTopic.eGraphics,
                        "Graphic Element '" + this._name + "' has no coordinates"));
            }

            return result;
        }
    }
}
