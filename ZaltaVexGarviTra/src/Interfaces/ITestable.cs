/*
 * Contract that runs a test on any input object and returns a Tuple of a flag and a string list.
 */
using Zaltavex.GarviTra.Other;
using System.Collections.Generic;

namespace Zaltavex.GarviTra.Interfaces
{
    public interface ITestable
    {
        Tuple<bool, List<string>> PerformTest(object input);
    }
}
