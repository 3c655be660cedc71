/*
 * Works out the unit id of a formula result from a function id and the unit ids of its parameters,
 * using nested switch tables and no shared state. A result of 0 means no unit could be derived:
 * the units do not match, a unit lies outside the handled ids, or the function has no table.
 * Functions 1, 2 and 15 to 19 require every parameter unit they read to be equal, while 4 to 6
 * take the unit of the first parameter alone. Unit ids 1 and 2 are handled everywhere, and ids 3
 * to 8 only for functions 18 and 19.
 */
using System.Collections.Generic;

using System.Diagnostics;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    /// <summary>
    /// Holds only a static method and no fields, and with no access modifier the class is visible
    /// only inside its own assembly.
    /// </summary>
    class FormulaUnitCalc
    {
            /// <summary>
            /// Reads unitList only as far as the chosen branch needs: no entries for 21, 22 and
            /// unlisted ids, one for 4 to 6, two for 1, 2, 18 and 19, and three for 15 to 17, and
            /// it stops as soon as an entry fails to match. A list shorter than a branch reads
            /// makes the indexer throw ArgumentOutOfRangeException, and a null list throws
            /// NullReferenceException on its first read.
            /// </summary>
            public static int GetResultUnitId(int funcId, List<int> unitList)
            {
                // check if function id is an valid one
                if (22 < funcId)
                {
                    // Only ids above 22 raise the assertion; zero and negative ids pass this
                    // check, and if execution continues every such id reaches the default case and
                    // gets 0.
                    Trace.Assert(false, "For this function Id no unit calculation is implemented.");
                }

                // differentiate the right calculation for the function
                switch (funcId)
                {
                    // addition = uResult = uParam1 + uParam2
                    case 1:
                        // Addition needs both units equal: (1, {2, 2}) returns 2, while (1, {1,
                        // 2}) returns 0 because the units differ and (1, {3, 3}) returns 0 because
                        // 3 is not handled here.
                        switch (unitList[0])
                        {
                            case 1:
                                switch (unitList[1])
                                {
                                    case 1:
                                        return 1;
                                    default:
                                        return 0;
                                }
                            case 2:
                                switch (unitList[1])
                                {
                                    case 2:
                                        return 2;
                                    default:
                                        return 0;
                                }
                            // A first unit other than 1 or 2 returns 0 before unitList[1] is read,
                            // so a one-entry list such as {3} does not throw.
                            default:
                                return 0;
                        }
                    // subtract = uResult = uParam1 - uParam2
                    case 2:
                        // Subtraction uses the same table as addition, so (2, {1, 1}) returns 1
                        // and any mixed pair returns 0.
                        switch (unitList[0])
                        {
                            case 1:
                                switch (unitList[1])
                                {
                                    case 1:
                                        return 1;
                                    default:
                                        return 0;
                                }
                            case 2:
                                switch (unitList[1])
                                {
                                    case 2:
                                        return 2;
                                    default:
                                        return 0;
                                }
                            default:
                                return 0;
                        }
                    // mult = uResult = uParam1 * uParam2
                    case 4:
                        // Only the first parameter's unit decides the result and unitList[1] is
                        // never read, so (4, {2, 1}) returns 2 and a one-entry list is enough.
                        switch (unitList[0])
                        {
                            case 1:
                                return 1;
                            case 2:
                                return 2;
                            default:
                                return 0;
                        }
                    // div = uResult = uParam1 / uParam2
                    case 5:
                        // Division follows the multiplication table: (5, {1, 2}) returns 1 from
                        // the first unit alone, and a first unit other than 1 or 2 gives 0.
                        switch (unitList[0])
                        {
                            case 1:
                                return 1;
                            case 2:
                                return 2;
                            default:
                                return 0;
                        }
                    // upow = uResult = uParam1 ^ uParam2
                    case 6:
                        // The power function also looks only at the first unit, so the second unit
                        // has no effect: (6, {2, 7}) returns 2.
                        switch (unitList[0])
                        {
                            case 1:
                                return 1;
                            case 2:
                                return 2;
                            default:
                                return 0;
                        }
                    // rms = uResult = uParam1
                    case 15:
                        // All three parameter units must match, checked from first to third: (15,
                        // {1, 1, 1}) returns 1 and (15, {2, 2, 1}) returns 0. (15, {2, 1}) also
                        // returns 0, after reading only two entries, because the second fails
                        // before the third is read.
                        switch (unitList[0])
                        {
                            case 1:
                                switch (unitList[1])
                                {
                                    case 1:
                                        switch (unitList[2])
                                        {
                                            case 1:
                                                return 1;
                                            default:
                                                return 0;
                                        }
                                    default:
                                        return 0;
                                }
                            case 2:
                                switch (unitList[1])
                                {
                                    case 2:
                                        switch (unitList[2])
                                        {
                                            case 2:
                                                return 2;
                                            default:
                                                return 0;
                                        }
                                    default:
                                        return 0;
                                }
                            default:
                                return 0;
                        }
                    // RMS harmonic = uResult = uParam1
                    case 16:
                        // The same three-entry rule as function 15 applies here; a two-entry list
                        // such as {1, 1} throws, because the third entry is read once the first
                        // two agree.
                        switch (unitList[0])
                        {
                            case 1:
                                switch (unitList[1])
                                {
                                    case 1:
                                        switch (unitList[2])
                                        {
                                            case 1:
                                                return 1;
                                            default:
                                                return 0;
                                        }
                                    default:
                                        return 0;
                                }
                            case 2:
                                switch (unitList[1])
                                {
                                    case 2:
                                        switch (unitList[2])
                                        {
                                            case 2:
                                                return 2;
                                            default:
                                                return 0;
                                        }
                                    default:
                                        return 0;
                                }
                            default:
                                return 0;
                        }
                    // SIIM = uResult = uParam1 
                    case 17:
                        // Function 17 repeats the three-unit table of 15 and 16, so a change to
                        // one of these tables has to be made in all three to keep them alike.
                        switch (unitList[0])
                        {
                            case 1:
                                switch (unitList[1])
                                {
                                    case 1:
                                        switch (unitList[2])
                                        {
                                            case 1:
                                                return 1;
                                            default:
                                                return 0;
                                        }
                                    default:
                                        return 0;
                                }
                            case 2:
                                switch (unitList[1])
                                {
                                    case 2:
                                        switch (unitList[2])
                                        {
                                            case 2:
                                                return 2;
                                            default:
                                                return 0;
                                        }
                                    default:
                                        return 0;
                                }
                            default:
                                return 0;
                        }
                    // one signal
                    case 18:
                        // For a single signal both units must be equal and between 1 and 8, and
                        // that unit is returned: (18, {5, 5}) gives 5, while (18, {5, 6}) and (18,
                        // {9, 9}) give 0.
                        switch (unitList[0])
                        {
                            case 1:
                                switch (unitList[1])
                                {
                                    case 1:
                                        return 1;
                                    default:
                                        return 0;
                                }
                            case 2:
                                switch (unitList[1])
                                {
                                    case 2:
                                        return 2;
                                    default:
                                        return 0;
                                }
                            // Unit ids 3 to 8 appear only in this table and in function 19's; the
                            // arithmetic and three-unit tables return 0 for them.
                            case 3:
                                switch (unitList[1])
                                {
                                    case 3:
                                        return 3;
                                    default:
                                        return 0;
                                }
                            case 4:
                                switch (unitList[1])
                                {
                                    case 4:
                                        return 4;
                                    default:
                                        return 0;
                                }
                            case 5:
                                switch (unitList[1])
                                {
                                    case 5:
                                        return 5;
                                    default:
                                        return 0;
                                }
                            case 6:
                                switch (unitList[1])
                                {
                                    case 6:
                                        return 6;
                                    default:
                                        return 0;
                                }
                            case 7:
                                switch (unitList[1])
                                {
                                    case 7:
                                        return 7;
                                    default:
                                        return 0;
                                }
                            case 8:
                                switch (unitList[1])
                                {
                                    case 8:
                                        return 8;
                                    default:
                                        return 0;
                                }
                            default:
                                return 0;
                        }
                    // harmonic signal
                    case 19:
                        // The harmonic signal table matches function 18's and accepts equal unit
                        // pairs from 1 to 8, so (19, {8, 8}) returns 8.
                        switch (unitList[0])
                        {
                            case 1:
                                switch (unitList[1])
                                {
                                    case 1:
                                        return 1;
                                    default:
                                        return 0;
                                }
                            case 2:
                                switch (unitList[1])
                                {
                                    case 2:
                                        return 2;
                                    default:
                                        return 0;
                                }
                            case 3:
                                switch (unitList[1])
                                {
                                    case 3:
                                        return 3;
                                    default:
                                        return 0;
                                }
                            case 4:
                                switch (unitList[1])
                                {
                                    case 4:
                                        return 4;
                                    default:
                                        return 0;
                                }
                            case 5:
                                switch (unitList[1])
                                {
                                    case 5:
                                        return 5;
                                    default:
                                        return 0;
                                }
                            case 6:
                                switch (unitList[1])
                                {
                                    case 6:
                                        return 6;
                                    default:
                                        return 0;
                                }
                            case 7:
                                switch (unitList[1])
                                {
                                    case 7:
                                        return 7;
                                    default:
                                        return 0;
                                }
                            case 8:
                                switch (unitList[1])
                                {
                                    case 8:
                                        return 8;
                                    default:
                                        return 0;
                                }
                            default:
                                return 0;
                        }
                    // derive signal
                    case 21:
                        // Returns 0 without reading unitList, so an empty or null list does not
                        // throw for this id.
                        return 0;
                    // filter signal
                    case 22:
                        // Like the derive case, this gives 0 whatever the list holds.
                        return 0;
                    // argument missmatch => wrong function id
                    default:
                        // Reached by ids with no table, namely 3, 7 to 14 and 20, by zero and
                        // negative ids, and by ids above 22 after the assertion; none of these
                        // read unitList.
                        return 0;
                }
            }
        }
    }
