/*
 * MEF export attribute that publishes a class as an IGameLoader and, through MetadataAttribute,
 * exposes IdentityName as export metadata so importers can choose a loader by identity.
 */
using System;
using System.ComponentModel.Composition;

namespace OnlineGameLibrary.Game
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ExportGameLoaderAttribute : ExportAttribute
    {
        public ExportGameLoaderAttribute()
            : base(typeof(IGameLoader))
        {
        }

        private string identityname;

        public string IdentityName
        {
            get { return identityname; }
            set { identityname = value; }
        }
    }
}
