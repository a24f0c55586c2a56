/*
 * Lays an OlapDataTree out as a grid with one slot per leaf on one axis and the tree's Level on
 * the other, with aLeftTree choosing which axis is rows. The constructor sizes the array from the
 * leaf count, then FillArray places each node depth-first by leaf position and column; cells never
 * filled stay null.
 */
namespace OlapFramework.Data
{
	public class TreeToArray
	{
		private readonly OlapDataTree[,] _mViewTree;
		private readonly bool _mOmitLeftJoin;
		private int _mRows;
		private int _mColumns;

		public TreeToArray(OlapDataTree aTree, bool aLeftTree)
		{
			_mOmitLeftJoin = aLeftTree;

			if (_mOmitLeftJoin)
			{
				Rows = GetMeasuresLength(aTree);
				Columns = aTree.Level;
			}
			else
			{
				Rows = aTree.Level;
				Columns = GetMeasuresLength(aTree);
			}

			_mViewTree = new OlapDataTree[Rows, Columns];

			int measureOffset = 0;
			FillArray(aTree, ref measureOffset, 0);
		}

		private static int GetMeasuresLength(OlapDataTree aTree)
		{
			int length = 0;
			foreach (OlapDataTree child in aTree.Children)
			{
				length = child.ChildrenCount > 0 ? length + GetMeasuresLength(child) : length + 1;
			}
			return length;
		}

		// Обработка данных
		private void FillArray(OlapDataTree aTree, ref int aMeasureOffset, int aLeftOffset)
		{
			bool isFirst = true;
			foreach (OlapDataTree child in aTree.Children)
			{
				if (!isFirst)
				{
					// Only later siblings advance the shared offset, so a parent sits at its first
					// leaf's slot; for children A (leaves a1, a2) and B, a1 gets 0, a2 gets 1 and
					// B gets 2.
					aMeasureOffset++;
				}
				else
				{
					//первый нод, дальше перемещаем всех сыновей на +1
					isFirst = false;
				}

				int propertiesBefore = child.PropertiesBeforeTree;
				bool show = child.IsPropertyNode && child.ShowBeforeTree;

				int leftIndex = propertiesBefore > 0 ? (aLeftOffset + propertiesBefore) : show ? (aLeftOffset - child.LevelsInParentTree) : aLeftOffset;

				if (_mOmitLeftJoin)
				{
					_mViewTree[aMeasureOffset, leftIndex] = child;
				}
				else
				{
					_mViewTree[leftIndex, aMeasureOffset] = child;
				}

				int shift = leftIndex - aLeftOffset;
				int leftj = leftIndex;
				int lvl = (child.ChildrenCount == 0) ? child.Level + 1 : child.Level - child.Children[0].Level;

				if (lvl > 1)
				{
					leftj = leftIndex + lvl - 1;
				}

				// Children start at aLeftOffset plus lvl, without the property shift; Level 3 over
				// a first child of Level 1 gives lvl 2, so the children begin two columns on.
				FillArray(child, ref aMeasureOffset, leftj - shift + 1);
			}
		}

		public OlapDataTree this[int x, int y]
		{
			get { return _mViewTree[x, y]; }
		}

		public int Rows
		{
			get { return _mRows; }
			private set
			{
				_mRows = value;
			}
		}

		public int Columns
		{
			get { return _mColumns; }
			private set { _mColumns = value; }
		}
	}
}
