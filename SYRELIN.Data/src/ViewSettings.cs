/*
 * Decides which run columns a list view shows, in what order, and how wide each is. The RunColumn
 * enum names every column. GetDisplayText and GetRunColumn convert between a column and its header
 * text in both directions, so headers can be mapped back to columns. The static AllViewSettings
 * and DefaultViewSettings properties, and DefaultColumnWidths, build new objects on every read, so
 * changing one never alters another instance or the defaults.
 */
using System;
using System.Collections.Generic;

namespace SYRELIN.Data
{
    /// <summary>
    /// Serializable class that details which columns defined within the main window list view should be present, and the order in which they appear.
    /// </summary>
    [Serializable]
    public class ViewSettings
    {
        /// <summary>
        /// The order of this list is the display order. The constructor fills it and keeps any
        /// duplicates exactly as given.
        /// </summary>
        public List<RunColumn> Columns;
        /// <summary>
        /// DefaultColumnWidths builds a new dictionary on every read, so each instance owns its own
        /// copy. Changing one instance's widths leaves other instances and later defaults
        /// untouched.
        /// </summary>
        public Dictionary<RunColumn, int> ColumnWidths = DefaultColumnWidths;

        /// <summary>
        /// Each read returns a fresh instance listing all 30 members in display order rather than
        /// enum order, so callers may change the result freely.
        /// </summary>
        public static ViewSettings AllViewSettings { get => new
            (
                new RunColumn[] { RunColumn.Time, RunColumn.FullRun, RunColumn.WinLoss, RunColumn.RunType, RunColumn.RT, RunColumn.ET60ft, RunColumn.ET330ft, 
                RunColumn.ET660ft, RunColumn.MPH660ft, RunColumn.ET1000ft, RunColumn.ET1320ft, RunColumn.MPH1320ft, RunColumn.CWCF, RunColumn.TSRun,
                RunColumn.ReactionTimer, RunColumn.DelayTimer, RunColumn.RaceDial, RunColumn.Lane, RunColumn.Temp, RunColumn.Humidity, RunColumn.BaPress,
                RunColumn.DAFeet, RunColumn.DewPoint, RunColumn.VaporPress, RunColumn.AirDensity, RunColumn.WaterGrains, RunColumn.WindSpd,
                RunColumn.Direction, RunColumn.Lighting, RunColumn.Notes }
            );
        }

        /// <summary>
        /// Each read returns a fresh 16-column subset. It leaves out FullRun, WinLoss, RunType,
        /// TSRun, ReactionTimer, DelayTimer, RaceDial, Lane, DewPoint, VaporPress, AirDensity,
        /// WaterGrains, Lighting and Notes.
        /// </summary>
        public static ViewSettings DefaultViewSettings { get => new
            (
                new RunColumn[] { RunColumn.Time, RunColumn.RT, RunColumn.ET60ft, RunColumn.ET330ft, 
                    RunColumn.ET660ft, RunColumn.MPH660ft, RunColumn.ET1000ft, RunColumn.ET1320ft, RunColumn.MPH1320ft, RunColumn.CWCF, 
                    RunColumn.Temp, RunColumn.Humidity, RunColumn.BaPress, RunColumn.DAFeet, RunColumn.WindSpd, RunColumn.Direction }); }

        /// <summary>
        /// Has one entry per enum member, so an indexer lookup by any defined RunColumn succeeds,
        /// for example Time gives 142 and Notes gives 400. A member added to the enum without an
        /// entry here would make such a lookup throw KeyNotFoundException.
        /// </summary>
        public static Dictionary<RunColumn, int> DefaultColumnWidths { get => new Dictionary<RunColumn, int>() { { RunColumn.Time, 142 }, { RunColumn.FullRun, 76 }, { RunColumn.WinLoss, 76 }, { RunColumn.RunType, 78 }, { RunColumn.RT, 60 }, { RunColumn.ET60ft, 68 }, { RunColumn.ET330ft, 76 }, { RunColumn.ET660ft, 76 }, { RunColumn.MPH660ft, 76 }, { RunColumn.ET1000ft, 76 }, { RunColumn.ET1320ft, 76 }, { RunColumn.MPH1320ft, 80 }, { RunColumn.CWCF, 76 }, { RunColumn.TSRun, 76 }, { RunColumn.ReactionTimer, 100 }, { RunColumn.DelayTimer, 80 }, { RunColumn.RaceDial, 76 }, { RunColumn.Lane, 76 }, { RunColumn.Temp, 76 }, { RunColumn.Humidity, 76 }, { RunColumn.BaPress, 76 }, { RunColumn.DAFeet, 76 }, { RunColumn.DewPoint, 76 }, { RunColumn.VaporPress, 90 }, { RunColumn.AirDensity, 90 }, { RunColumn.WaterGrains, 90 }, { RunColumn.WindSpd, 76 }, { RunColumn.Direction, 76 }, { RunColumn.Lighting, 80 }, { RunColumn.Notes, 400 } }; }



        /// <summary>
        /// Members are numbered by position: Time is 0, Notes is 25, and RaceDial, WinLoss, RunType
        /// and CWCF are 26 to 29. Inserting a member earlier would renumber everything after it, so
        /// any stored numeric value would then name a different column.
        /// </summary>
        public enum RunColumn
        {
            Time,
            FullRun,
            
            RT,
            ET60ft,
            ET330ft,
            ET660ft,
            MPH660ft,
            ET1000ft,
            ET1320ft,
            MPH1320ft,
            TSRun,
            ReactionTimer,
            DelayTimer,
            Lane,
            Temp,
            Humidity,
            BaPress,
            DAFeet,
            DewPoint,
            VaporPress,
            AirDensity,
            WaterGrains,
            WindSpd,
            Direction,
            Lighting,
            Notes,

            RaceDial,
            WinLoss,
            RunType,
            CWCF,
        }

        /// <summary>
        /// Copies the sequence into a new list, so later changes to the caller's collection do not
        /// reach Columns. A null argument makes AddRange throw ArgumentNullException.
        /// </summary>
        public ViewSettings(IEnumerable<RunColumn> assignedCols)
        {
            Columns = new List<RunColumn>();
            Columns.AddRange(assignedCols);

        }

        /// <summary>
        /// Maps each defined member to its header text. A value outside the defined members, such
        /// as (RunColumn)99, falls to the default arm and yields null. Each string here must match
        /// its counterpart in GetRunColumn exactly, or the round trip breaks.
        /// </summary>
        public static string GetDisplayText (RunColumn col)
        {
            return col switch
            {
                RunColumn.Time => "Time",
                RunColumn.FullRun => "Full Run?",
                RunColumn.WinLoss => "Win/Loss",
                RunColumn.RunType => "Run Type",
                RunColumn.RT => "RT",
                RunColumn.ET60ft => "ET 60ft",

                RunColumn.ET330ft => "ET 330ft",
                RunColumn.ET660ft => "ET 660ft",
                RunColumn.MPH660ft => "MPH 660ft",
                RunColumn.ET1000ft => "ET 1000ft",
                RunColumn.ET1320ft => "ET 1320ft",
                RunColumn.MPH1320ft => "MPH 1320ft",
                RunColumn.CWCF => "CWCF",
                RunColumn.TSRun => "TS Run?",
                RunColumn.ReactionTimer => "Reaction Timer",
                RunColumn.DelayTimer => "Delay Timer",
                RunColumn.RaceDial => "Race Dial",
                RunColumn.Lane => "Lane",
                RunColumn.Temp => "Temp",
                RunColumn.Humidity => "Humidity",
                RunColumn.BaPress => "Ba.Press.",
                RunColumn.DAFeet => "DA Feet",
                RunColumn.DewPoint => "Dew Point",
                RunColumn.VaporPress => "Vapor Press.",
                RunColumn.AirDensity => "Air Density",
                RunColumn.WaterGrains => "Water Grains",
                RunColumn.WindSpd => "Wind Spd",
                RunColumn.Direction => "Direction",
                RunColumn.Lighting => "Lighting",
                RunColumn.Notes => "Notes",
                _ => null,
            };

            
        }

        /// <summary>
        /// Works as the inverse of GetDisplayText. Matching is exact and case-sensitive, so "time"
        /// or a null string reaches the default arm and returns null. For every member c,
        /// GetRunColumn(GetDisplayText(c)) returns c.
        /// </summary>
        public static RunColumn? GetRunColumn (string colText)
        {
            return colText switch
            {
                "Time" => RunColumn.Time,
                "Full Run?" => RunColumn.FullRun,
                "Win/Loss" => RunColumn.WinLoss,
                "Run Type" => RunColumn.RunType,
                "RT" => RunColumn.RT,
                "ET 60ft" => RunColumn.ET60ft,
                "ET 330ft" => RunColumn.ET330ft,
                "ET 660ft" => RunColumn.ET660ft,
                "MPH 660ft" => RunColumn.MPH660ft,
                "ET 1000ft" => RunColumn.ET1000ft,
                "ET 1320ft" => RunColumn.ET1320ft,
                "MPH 1320ft" => RunColumn.MPH1320ft,
                "CWCF" => RunColumn.CWCF,
                "TS Run?" => RunColumn.TSRun,
                "Reaction Timer" => RunColumn.ReactionTimer,
                "Delay Timer" => RunColumn.DelayTimer,
                "Race Dial" => RunColumn.RaceDial,
                "Lane" => RunColumn.Lane,
                "Temp" => RunColumn.Temp,
                "Humidity" => RunColumn.Humidity,
                "Ba.Press." => RunColumn.BaPress,
                "DA Feet" => RunColumn.DAFeet,
                "Dew Point" => RunColumn.DewPoint,
                "Vapor Press." => RunColumn.VaporPress,
                "Air Density" => RunColumn.AirDensity,
                "Water Grains" => RunColumn.WaterGrains,
                "Wind Spd" => RunColumn.WindSpd,
                "Direction" => RunColumn.Direction,
                "Lighting" => RunColumn.Lighting,
                "Notes" => RunColumn.Notes,

                _ => null,
            };

        }
    }
}
