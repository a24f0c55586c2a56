/*
 * Holds the serial key entered in the wizard and checks it through the license helper. Validatate
 * clears earlier errors, shows a wait cursor during a two-second pause, then runs the full key
 * check on a worker thread and joins it. The caller therefore blocks for about four seconds. A
 * failing result is added to Errors under aKey, with the result's text.
 */
using System.Windows.Forms;

namespace BATDesktopInstall.Wizard.State
{
  public class SerialKeyClass: DesktopInstallBO
  {
    #region Private Constants
    private const int FAKE_TIMEOUT = 2000;
    #endregion Private Constants

    private string _Key;

    public bool Validatate( string aKey )
    {
      Errors.Clear();
      Cursor cur = Cursor.Current; 
      Cursor.Current = Cursors.WaitCursor; 
      System.Threading.Thread.Sleep( FAKE_TIMEOUT );
      Cursor.Current = cur; 
      BATDesktopLicenser.License.KeyCheckResult result = null; 
      System.Threading.Thread thread = new System.Threading.Thread( delegate()
		  {
        System.Threading.Thread.Sleep( FAKE_TIMEOUT );
        result = License.LicenseHelper.Instance.KeyCheckFull( _Key );
		  } );
      thread.Start();
      thread.Join();
      if( !(bool)result )
        Errors.Add( aKey, result.ToString() );
      return (bool)result;
    }
	  public string Key
	  {
		  get
		  {
			  return _Key;
		  }
		  set
		  {
			  _Key = value; 
		  }
	  }
  }
}
