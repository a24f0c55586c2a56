/*
 * A serializable holder for the selection and display state of a scatter view: detail strings,
 * selected groups and items, page ids, hint offsets, opacity, trail and hint switches, and
 * log-scale flags for each axis. Both constructors leave every string and list field
 * non-empty-safe (empty string or empty list), while Details holds whatever array is passed.
 * Properties hand out the stored references directly, so callers edit the same lists this object
 * keeps, and any later reader sees those edits.
 */
namespace OlapFramework.Data
{
    using System;
    using System.Drawing;
    using System.Collections.Generic;

    [Serializable]
    public class OlapScatterSelection
    {
        private string[] _Details;
        private string _GroupSelectionLevelID;
        private List<Point> _HintsLocationShift;
        private int _Opacity;
        private List<string> _SelectedGroups;
        private List<string[]> _SelectedItems;
        private string _SelectedPageID;
        private List<string> _SelectionStartPageIDs;
        /// <summary>
        /// ShowHints and ShowTrails start as true while every other flag starts false; neither
        /// constructor changes them, so a new selection shows hints and trails until told
        /// otherwise.
        /// </summary>
        private bool _ShowHints = true;
        private bool _ShowTrails = true;
        private bool _XLogarithmicScale;
        private bool _YLogarithmicScale;

        /// <summary>
        /// Chains to the array constructor with an empty array, so Details is never null after this
        /// constructor.
        /// </summary>
        public OlapScatterSelection()
            : this(new string[0])
        {
        }

        /// <summary>
        /// The array reference is stored as given, so Details is null here if aDetails is null; the
        /// other reference fields are always set below.
        /// </summary>
        public OlapScatterSelection(string[] aDetails)
        {
            this._Details = aDetails;
            this._GroupSelectionLevelID = string.Empty;
            // Lists start with capacity 0 and grow on first Add, so an unused selection holds no
            // element storage.
            this._SelectedGroups = new List<string>(0);
            this._SelectedItems = new List<string[]>(0);
            this._SelectedPageID = string.Empty;
            this._SelectionStartPageIDs = new List<string>(0);
            this._HintsLocationShift = new List<Point>(0);
        }

        public string[] Details
        {
            get
            {
                return this._Details;
            }
            set
            {
                this._Details = value;
            }
        }

        public string GroupSelectionLevelID
        {
            get
            {
                return this._GroupSelectionLevelID;
            }
            set
            {
                this._GroupSelectionLevelID = value;
            }
        }

        /// <summary>
        /// The setter accepts any list, null included, so after a set the non-null state from the
        /// constructor no longer holds.
        /// </summary>
        public List<Point> HintsLocationShift
        {
            get
            {
                return this._HintsLocationShift;
            }
            set
            {
                this._HintsLocationShift = value;
            }
        }

        public int Opacity
        {
            get
            {
                return this._Opacity;
            }
            set
            {
                this._Opacity = value;
            }
        }

        /// <summary>
        /// There is no setter, so the only way to change the selected groups is to edit the list
        /// this getter returns.
        /// </summary>
        public List<string> SelectedGroups
        {
            get
            {
                return this._SelectedGroups;
            }
        }

        /// <summary>
        /// Read-only like SelectedGroups; each entry is a string array that is stored and returned
        /// by reference.
        /// </summary>
        public List<string[]> SelectedItems
        {
            get
            {
                return this._SelectedItems;
            }
        }

        public string SelectedPageID
        {
            get
            {
                return this._SelectedPageID;
            }
            set
            {
                this._SelectedPageID = value;
            }
        }

        public List<string> SelectionStartPageIDs
        {
            get
            {
                return this._SelectionStartPageIDs;
            }
            set
            {
                this._SelectionStartPageIDs = value;
            }
        }

        public bool ShowHints
        {
            get
            {
                return this._ShowHints;
            }
            set
            {
                this._ShowHints = value;
            }
        }

        public bool ShowTrails
        {
            get
            {
                return this._ShowTrails;
            }
            set
            {
                this._ShowTrails = value;
            }
        }

        public bool XLogarithmicScale
        {
            get
            {
                return this._XLogarithmicScale;
            }
            set
            {
                this._XLogarithmicScale = value;
            }
        }

        public bool YLogarithmicScale
        {
            get
            {
                return this._YLogarithmicScale;
            }
            set
            {
                this._YLogarithmicScale = value;
            }
        }
    }
}
