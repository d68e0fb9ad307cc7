/*
 * Mutable layout row of file, folder and naming strings plus nullable flags and a number; no path
 * building or validation happens here.
 */
using System;

namespace BeltaRa.JobData
{
    public class Layouts
    {
        public Nullable<bool> BlockEdits { get; set; }
        public string Extension { get; set; }
        public string LayoutFile { get; set; }
        public Nullable<int> LayoutNo { get; set; }
        public string Prefix { get; set; }
        public Nullable<bool> SaveFile { get; set; }
        public string SaveFolder { get; set; }
    }
}
