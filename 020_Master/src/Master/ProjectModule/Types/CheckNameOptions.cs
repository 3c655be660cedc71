namespace Siemens.Energy.Siguard.Engineer.ProjectModule.Types
{
    /// <summary>
    /// Results of a name check.
    /// </summary>
    public static class CheckNameOptions
    {
        public const int Valid = 0;
        public const int InValid = 1;
        public const int Duplicate = 2;
    }
}
