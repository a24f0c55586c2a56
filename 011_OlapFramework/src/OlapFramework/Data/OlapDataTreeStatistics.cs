using System;



namespace OlapFramework.Data
{
	/// <summary>
	/// Collects information about labels which were written in ParamTreeView and make decision about space given for them. 
	/// </summary>
	/// <remarks>
	/// 	<para>
	/// Class object is shared on the level of axes, then it is use on the level of levels.
	/// Fundamental decision is made using <see cref="OptLength"/> property.
	/// </para>
	/// 	<para>
	/// Filling in of the object is made using <see cref="Gather"/> method.
	/// Setting up separate axis  <see cref="OlapView.Slicer.ViewInterval.Axis"/> of Olap cube in the class <seealso cref="OlapView.Slicer.ViewInterval"/>
	/// </para>
	/// </remarks>
	/// <example>
	/// Example of OlapDataTreeStatistics filling.
	/// <code>
	/// using System;
	/// using OlapFramework.Data;
	/// 
	/// namespace Program_With_OlapDataTreeStatistics
	/// {
	///     /// Example demonstrate how to fill in OlapDataTreeStatistics object on basemember
	///     class Program_With_OlapDataTreeStatistics
	///     {
	///         static void Main(string[] args)
	///         {
	///             OlapDataTreeStatistics ar = new OlapDataTreeStatistics();
	///             ar.Gather("Первый лист");
	///             ar.Gather("Первый пате");
	///             ar.Gather("Первый панель с ярлыками");
	///         }
	///     }
	/// }
	/// </code>
	/// </example>
    [Serializable]
	public class OlapDataTreeStatistics
	{
		#region Constructor
		public OlapDataTreeStatistics()
		{

		}


		#endregion
		#region Constants
		/// <summary>
		/// Marker characters used by BuildOptString. MAX_CHAR fills a short average-length string,
		/// AVG_CHAR fills one longer than 7, and MIN_CHAR is appended to the longest caption.
		/// </summary>
		const char MAX_CHAR = 'Q';
		const char MIN_CHAR = '|';
		const char AVG_CHAR = '0';
		/// <summary>
		/// Threshold on average length divided by maximum length. Below it, the maximum counts as
		/// an outlier and the average is used instead.
		/// </summary>
		const float MIN_RATIO = 0.618034f;
		#endregion
		#region Fields

		private string _maxCaption;
		private string _OptString;
		private int _totalCount;
		/// <summary>
		/// Seeded with the opposite extremes so the first Gather always replaces both. The
		/// properties return 0 until then.
		/// </summary>
		private int _MaxLength = System.Int32.MinValue;
		private int _MinLength = System.Int32.MaxValue;
		/// <summary>
		/// long so the running sum of caption lengths cannot overflow int.
		/// </summary>
		private long _totalLength;
		#endregion
		#region Private methods
		/// <summary>
		/// Returns OptLength property text-represenation if possible.
		/// </summary>
		private string BuildOptString()
		{

			if (_totalCount > 0)
			{
				// Same rule as OptLength; keep both in step. Example: lengths 2, 2 and 10 give
				// average 4.67 and ratio 0.47, so five 'Q' characters are returned. Lengths 8 and
				// 10 give ratio 0.9, so the longest caption plus '|' is returned. When every
				// caption is empty the ratio is NaN, the comparison is false and the result is
				// "|".
				if ((float)_totalLength / _totalCount / (float)_MaxLength < MIN_RATIO)
				{
					int iTransformable = (int)(Math.Ceiling((double)_totalLength / _totalCount));
					return new string((iTransformable > 7) ? AVG_CHAR : MAX_CHAR, iTransformable);
				}
				else
					return _maxCaption + MIN_CHAR;
			}
			return string.Empty;

		}
		#endregion
		#region Public methods
		/// <summary>
		/// Create a copy of the object 
		/// </summary>
		/// <returns><see cref="OlapFramework.Data.OlapDataTreeStatistics"/></returns>
		/// <overloads> Create copy across every fields</overloads>
		public OlapDataTreeStatistics Clone()
		{
			// The cached OptString is not copied, so the copy rebuilds it on first read.
			OlapDataTreeStatistics result = new OlapDataTreeStatistics();
			(result._maxCaption) = (_maxCaption);
			(result._MaxLength) = (_MaxLength);
			(result._MinLength) = (_MinLength);
			(result._totalCount) = (_totalCount);
			(result._totalLength) = (_totalLength);
			return (result);
		}
		/// <summary>
		/// Method registers a label 
		/// </summary>
		/// <param name="aCaption">
		/// Label's caption
		/// </param>
		public void Gather(string aCaption)
		{
			// A null caption throws here, before any counter changes. Every call clears the cached
			// OptString so the next read rebuilds it.
			int length = aCaption.Length;
			(_totalCount)++;
			(_totalLength) += length;
			// The strict comparison keeps the first caption among several of equal maximum length.
			if (length > _MaxLength)
			{
				_MaxLength = length;
				_maxCaption = aCaption;

			}
			if (length < _MinLength)
				(_MinLength) = (length);
			(_OptString) = null;
			

		}
		#endregion
		#region Properties
		#region AvgLength Property
        /// <summary>
        /// Average length of tree view item's caption
        /// </summary>
        /// <remarks> Use only with odd distribution of labels' length</remarks>
		public int AvgLength
		{
			get
			{
				if (_totalCount > 0)
				{
					double r = _totalLength;
					// Rounds up: lengths 3 and 4 give 3.5, reported as 4.
					return (int)(Math.Ceiling(r / _totalCount));
				}
				return (0);
			}
		}
		#endregion

		#region MaxLength Property
        /// <summary>
        /// Maximum length from all gathered items
        /// </summary>
		public int MaxLength
		{
			get
			{
				if (_totalCount > 0)
				{
					return (_MaxLength);
				}
				return (0);
			}
		}
		
		#endregion
		#region MinLength Property
        /// <summary>
        /// Minimum length from all gathered items
        /// </summary>
		public int MinLength
		{
			get
			{
				if (_totalCount > 0)
					return (_MinLength);
				return (0);
			}

		}
		#endregion
		#region OptLength Property
        /// <summary>
        /// Recommembed tree view item's length 
        /// </summary>
        /// <remarks> 
        /// Sample utilisation is a sample that defines the optimum 
        /// length of the tree-item is equal to <see cref="AvgLength"/> - normal distribution items  
        /// and equal to <see cref="MaxLength"/> - for the case of a single pathologically long
        /// features .
        /// </remarks>
		public int OptLength
		{
			get
			{
				if (_totalCount > 0)
				{
					int result;
					// Gives the rounded-up average when it is under MIN_RATIO of the maximum,
					// otherwise the maximum. All-empty captions give NaN here, and so the maximum,
					// 0.
					if ((float)_totalLength / _totalCount / (float)_MaxLength < MIN_RATIO)
					{
						result = (int)(Math.Ceiling((double)_totalLength / _totalCount));
					}
					else
					{
						result = (_MaxLength);
					}
					return (result);
				}
				return (0);
			}

		}
		#endregion
		#region OptString Property
		/// <summary>
		/// Gets text-represenation of <see cref="OptLength"/>
		/// </summary>
		/// <overloads> 
		/// Used only for service purpose
		/// </overloads>
        public string OptString
        {
            get
            {
                // Built lazily and cached until the next Gather. In the average branch its length
                // equals OptLength; in the other it is OptLength plus one.
                string result = _OptString;
                if (result == null)
                    result = (_OptString) = BuildOptString();

				return (result);
            }
        }
		#endregion
		#endregion




	}
}
