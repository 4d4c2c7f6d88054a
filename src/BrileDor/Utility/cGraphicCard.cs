/*
 * Serializable container that holds graphics adapter memory, description and resolution as three
 * plain strings, with no parsing or checks.
 */
using System;
using System.Runtime.Serialization.Formatters;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Management;
using BrileDor.Base;

namespace BrileDor.Utility
{
    [Serializable]
    public class cGraphicCard
    {
        private string _AdapterRam;
        private string _CardDescription;
        private string _Resolution;

        public string AdapterRam { get => _AdapterRam; set => _AdapterRam = value; }
        public string CardDescription { get => _CardDescription; set => _CardDescription = value; }
        public string Resolution { get => _Resolution; set => _Resolution = value; }

    }
}
