/*
 * Exposes OLAP data-portal operations (queries, metadata, cube checks, role security, queued
 * requests and queued actions) as SOAP web methods that a derived service can inherit and
 * override. Every method validates the request, builds a data portal for the service's runtime
 * type and forwards the call, with the caller's ticket, to that portal's Executor. Failures are
 * returned to the caller rather than thrown: most methods wrap them in an ExceptionRemote out
 * parameter, and the action methods put them in the result's Exception property. Each failure is
 * also handed to a thread-pool work item that calls the overridable ServerLogWriteInternal hook.
 * Some methods then clear selected failures, such as ExceptionLimitations or a cancelled state, so
 * the client never receives them.
 */
using System;
using System.Collections.Generic;
using System.Web.Services;
using FrameworkBase.Service;
using FrameworkBase.Business.DataPortal;
using OlapFramework.Olap.Attributes;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Utils.Download;
using OlapFramework.Exceptions;
using FrameworkBase.Utils;
using FrameworkBase.Exceptions;
using OlapFramework.Olap.DataPortal.Results;
using System.Threading;
using System.Security.Principal;
using FrameworkBase.Log;

namespace OlapFramework.Olap.DataPortal {
	/// <summary>
	/// Every web method below has the same shape: validate, create the portal, delegate to its
	/// executor, convert any throw into a returned error, then log and filter that error in a
	/// finally block.
	/// </summary>
	[OlapDataPortal("Default")]
	[WebService(Namespace = "OlapDataPortalRemote")]
	public class OlapDataPortalWebServiceBase : WebServiceBase {
		/// <summary>
		/// Overload for errors already wrapped for the client. It unwraps the inner Exception so
		/// the logging hook always receives a plain Exception, whichever overload was called.
		/// </summary>
		private void ServerException(string aCall, ExceptionRemote aException) {
			WaitCallback lWork = new WaitCallback(ServerLogWriteInternal);
			// The array order is call name, exception, identity, and ServerLogWriteInternal
			// overrides must unpack it in that order. The identity is read here on the request
			// thread, because the work item runs later on a pool thread that may not carry the
			// same Windows identity.
			object[] lArray = new object[]{aCall, aException.Exception, WindowsIdentity.GetCurrent()};
			// Queuing returns at once, so logging never delays the SOAP response. Anything thrown
			// while the hook runs happens outside the web method's try block.
			ThreadPool.QueueUserWorkItem(lWork, lArray);
		}

		/// <summary>
		/// Overload used by the action methods, whose results carry a plain Exception instead of an
		/// ExceptionRemote.
		/// </summary>
		private void ServerException(string aCall, Exception aException) {
			WaitCallback lWork = new WaitCallback(ServerLogWriteInternal);
			object[] lArray = new object[]{aCall, aException, WindowsIdentity.GetCurrent()};
			ThreadPool.QueueUserWorkItem(lWork, lArray);
		}
		
		/// <summary>
		/// Does nothing by default; a derived service overrides it to record server-side errors. It
		/// receives the three-element object array built in ServerException and runs on a
		/// thread-pool thread, so it cannot count on request-scoped state.
		/// </summary>
		protected virtual void ServerLogWriteInternal(object aArray) {
		}

		[WebMethod]
		public virtual OlapDataPortalResultAncestors AncestorsGet(ref DataPortalTicket aTicket, OlapDataPortalParameterAncestors aParameter, out ExceptionRemote aException) {
            // The out parameter must be assigned before any return. Starting it at null lets the
            // finally block tell whether a failure happened, whether the executor reported it
            // through this parameter or something threw.
            aException = null;
            try {
                // Validation runs inside the try, so a rejected request reaches the caller as an
                // ExceptionRemote with a null result instead of a SOAP fault.
                RequestValidate();
                // The portal is looked up from GetType(), the runtime type, so a derived service
                // resolves its portal through its own type while reusing this method body.
                OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
                // The executor may fill aException without throwing and still return a value. Both
                // the value and the error are passed back to the caller unchanged.
                return lDataPortal.Executor.AncestorsGet(ref aTicket, lDataPortal, aParameter, out aException);
			} catch(Exception lException) {
                // Any throw from validation, portal creation or the executor becomes an
                // ExceptionRemote, and the caller gets a null result.
                aException = new ExceptionRemote(lException);
                return null;
			} finally {
                // The finally runs after the return value has been computed, so it sees both an
                // executor-reported error and one set by the catch.
                if (aException != null) {
                    // GetCurrentMethod is called inside the web method itself, so the logged call
                    // name is this method's full name.
                    ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		/// <summary>
		/// Same shape as AncestorsGet: a null table together with an ExceptionRemote on any
		/// failure, and every failure logged.
		/// </summary>
		[WebMethod]
		public virtual OlapDataPortalResultTable Drillthrough(ref DataPortalTicket aTicket, OlapDataPortalParameterDrillthrough aParameter, out ExceptionRemote aException) {
            aException = null;
            try {
                RequestValidate();
                OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
                return lDataPortal.Executor.Drillthrough(ref aTicket, lDataPortal, aParameter, out aException);
			} catch(Exception lException) {
                aException = new ExceptionRemote(lException);
                return null;
			} finally {
                if (aException != null) {
                    ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		/// <summary>
		/// Same shape as AncestorsGet, returning metadata as a table.
		/// </summary>
		[WebMethod]
		public virtual OlapDataPortalResultTable MetadataDiscover(ref DataPortalTicket aTicket, OlapDataPortalParameterMetadata aParameter, out ExceptionRemote aException) {
            aException = null;
            try {
                RequestValidate();
                OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
                return lDataPortal.Executor.MetadataDiscover(ref aTicket, lDataPortal, aParameter, out aException);
			} catch(Exception lException) {
                aException = new ExceptionRemote(lException);
                return null;
			} finally {
                if (aException != null) {
                    ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		/// <summary>
		/// Same shape as AncestorsGet, returning the MDX result set.
		/// </summary>
		[WebMethod]
		public virtual OlapDataPortalResultMDDataSet MDXExecute(ref DataPortalTicket aTicket, OlapDataPortalParameterMDX aParameter, out ExceptionRemote aException) {
            aException = null;
            try {
                RequestValidate();
                OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
                return lDataPortal.Executor.MDXExecute(ref aTicket, lDataPortal, aParameter, out aException);
			} catch(Exception lException) {
                aException = new ExceptionRemote(lException);
                return null;
			} finally {
                if (aException != null) {
                    ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public virtual OlapDataPortalResultTest Test(ref DataPortalTicket aTicket, OlapDataPortalParameterTest aParameter, out ExceptionRemote aException) {
            aException = null;
            try {
                RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.Test(ref aTicket, lDataPortal, aParameter, out aException);
			} catch(Exception lException) {
                aException = new ExceptionRemote(lException);
                return null;
			} finally {
                if (aException != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
					// ExceptionLimitations is logged but then cleared. aException is an out
					// parameter, so setting it to null here changes what the caller receives. For
					// example, if the executor throws ExceptionLimitations, the catch returns
					// null, this block logs the error, and the client gets a null result with no
					// error.
					if (aException.Exception is ExceptionLimitations) {
						aException = null;
					}
				}
			}
		}

		/// <summary>
		/// Same shape and ExceptionLimitations rule as Test, returning a status object.
		/// </summary>
		[WebMethod]
		public virtual OlapDataPortalResultStatus UpdateCube(ref DataPortalTicket aTicket, OlapDataPortalParameterUpdateCube aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.UpdateCube(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				return null;
			} finally {
				if (aException != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
					if (aException.Exception is ExceptionLimitations) {
						aException = null;
					}
				}
			}
		}

		[WebMethod]
		public void Cancel(ref DataPortalTicket aTicket, String aID, out ExceptionRemote aException) {
            // Enter and exit traces carry the ID, so one cancel request can be followed through
            // the trace log.
            Tracer.Write(System.Diagnostics.TraceLevel.Info, "WebMethod.Cancel - Enter", String.Format("Guid : {0}", aID));
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				lDataPortal.Executor.Cancel(ref aTicket, lDataPortal, aID, out aException);
			} catch(Exception lException) {
                // Only exceptions thrown here are traced as errors. An error the executor reports
                // through aException is not traced and reaches only the logging hook.
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "WebMethod.Cancel - Catch", lException);
				aException = new ExceptionRemote(lException);
			} finally {
                if (aException != null) {
                    ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
            // Placed after the try block, so the exit trace is written whether the cancel
            // succeeded or failed.
            Tracer.Write(System.Diagnostics.TraceLevel.Info, "WebMethod.Cancel - Exit", String.Format("Guid : {0}", aID));
		}

		[WebMethod]
		public void Ping(ref DataPortalTicket aTicket, String aID, out ExceptionRemote aException) {
            // Same shape as Cancel, with its own enter, catch and exit traces keyed by the ID.
            Tracer.Write(System.Diagnostics.TraceLevel.Info, "WebMethod.Ping - Enter", String.Format("Guid : {0}", aID));
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				lDataPortal.Executor.Ping(ref aTicket, lDataPortal, aID, out aException);
			} catch(Exception lException) {
                aException = new ExceptionRemote(lException);
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "WebMethod.Ping - Catch", lException);
			} finally {
                if (aException != null) {
                    ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
            Tracer.Write(System.Diagnostics.TraceLevel.Info, "WebMethod.Ping - Exit", String.Format("Guid : {0}", aID));
		}

		[WebMethod]
		public virtual String Queue(ref DataPortalTicket aTicket, OlapDataPortalParameterPage aParameter, ref OlapRequestInfo aRequestInfo, out ExceptionRemote aException) {
		    Tracer.EnterMethod("WebMethod.Queue - Enter");
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
                // Only a local executor gets file names generated here. They are written into the
                // parameter before it is forwarded, and StreamToWriteInto is set to null so no
                // stream value sent by the caller is carried into the executor. Any other executor
                // receives the parameter as sent.
                if (lDataPortal.Executor is OlapDataPortalExecutorLocal) {
                    String lFilenamePhysical, lFilenameWeb;
                    FileCache.Instance.FilenameGenerate(out lFilenamePhysical, out lFilenameWeb);
                    aParameter.FilenamePhysical = lFilenamePhysical;
                    aParameter.FilenameWeb = lFilenameWeb;
                    aParameter.StreamToWriteInto = null;
                }
			    // This "Exit" trace is written before the executor call, so it marks the hand-off
			    // and not the end of queuing. A failure is traced again in the catch.
			    Tracer.Write(System.Diagnostics.TraceLevel.Info, "WebMethod.Queue - Exit");
				return lDataPortal.Executor.Queue(ref aTicket, lDataPortal, aParameter, ref aRequestInfo, out aException);
			} catch(Exception lException) {
                aException = new ExceptionRemote(lException);
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "WebMethod.Queue - Exit", lException);
                return null;
			} finally {
                if (aException != null) {
                    ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public OlapDataPortalResultDownload ResultGet(ref DataPortalTicket aTicket, String aID, Boolean aIsMDXStatisticsSaved, out ExceptionRemote aException) {
			aException = null;
			try {
                Tracer.Write(System.Diagnostics.TraceLevel.Info, "WebMethod.ResultGet - Enter", String.Format("aID : {0}", aID));
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
                // The three middle arguments are always null from this entry point; only the ID
                // and the statistics flag come from the caller.
                return lDataPortal.Executor.ResultGet(ref aTicket, lDataPortal, aID, null, null, null, aIsMDXStatisticsSaved, out aException);
			} catch(Exception lException) {
                aException = new ExceptionRemote(lException);
                return null;
			} finally {
                if (aException != null) {
                    // Every failure is traced first. Logging through the hook and clearing are
                    // then decided by the failure's kind.
                    Tracer.Write(System.Diagnostics.TraceLevel.Error, "WebMethod.ResultGet - Exit", aException.Exception);
                    // Executor failures are filtered by their state. oesCancelled,
                    // oesTimedOutNotPinged and oesTimedOutWorking are not sent to the hook, and
                    // only oesCancelled is also cleared. For example, a cancelled request returns
                    // a null result with no error, while a request that timed out unpinged still
                    // returns its error but is not logged. Failures of any other kind are always
                    // logged.
                    if (aException.Exception is ExceptionOlapDataPortalExecutor) {
                        OlapExecutorState lState = (aException.Exception as ExceptionOlapDataPortalExecutor).State;
                        if (lState != OlapExecutorState.oesCancelled && lState != OlapExecutorState.oesTimedOutNotPinged && lState != OlapExecutorState.oesTimedOutWorking) {
                            ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                        }
                        if (lState == OlapExecutorState.oesCancelled) {
                            aException = null;
                        }
                    } else {
                        ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                    }
                } else {
					// The exit trace with the ID is written only on success; failures were traced
					// as errors above.
					Tracer.Write(System.Diagnostics.TraceLevel.Info, "WebMethod.ResultGet - Exit", String.Format("aID : {0}", aID));
				}
            }
		}

		[WebMethod]
		public Boolean CubeExistCheck(ref DataPortalTicket aTicket, OlapDataPortalParameterCubeCheck aParameter, out Boolean aIsPerspective, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.CubeExistCheck(ref aTicket, lDataPortal, aParameter, out aIsPerspective, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				// Out parameters must be assigned on every path, so a failure reports the cube as
				// not found and not a perspective.
				aIsPerspective = false;
				return false;
			} finally {
				if (aException != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public OlapFramework.Olap.Security.CollectionInfo CubesExistCheck(ref DataPortalTicket aTicket, OlapDataPortalParameterCubesCheck aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.CubesExistCheck(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				return null;
			} finally {
				if (aException != null) {
                    ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public OlapFramework.Olap.Security.CollectionInfo CubesGet(ref DataPortalTicket aTicket, OlapDataPortalParameterSecurityCubes aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.CubesGet(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				return null;
			} finally {
				if (aException != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public OlapFramework.Olap.Security.CollectionInfo DatabasesGet(ref DataPortalTicket aTicket, OlapDataPortalParameterSecurityDatabases aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.DatabasesGet(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				return null;
			} finally {
				if (aException != null) {
                    ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public OlapFramework.Olap.Security.CollectionInfo DimensionsGet(ref DataPortalTicket aTicket, OlapDataPortalParameterSecurityDimensions aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.DimensionsGet(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				return null;
			} finally {
				if (aException != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public OlapFramework.Olap.Security.CollectionInfo HierarchiesGet(ref DataPortalTicket aTicket, OlapDataPortalParameterSecurityHierarchies aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.HierarchiesGet(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				return null;
			} finally {
				if (aException != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public void ProcessesForConnectionClose(ref DataPortalTicket aTicket, OlapDataPortalParameterBase aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				lDataPortal.Executor.ProcessesForConnectionClose(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
			} finally {
				if (aException != null) {
                    ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public String[] LevelsGet(ref DataPortalTicket aTicket, OlapDataPortalParameterSecurityLevels aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.LevelsGet(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				return null;
			} finally {
				if (aException != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public void RoleInfoDelete(ref DataPortalTicket aTicket, OlapDataPortalParameterSecurityRoles[] aParameters, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				lDataPortal.Executor.RoleInfoDelete(ref aTicket, lDataPortal, aParameters, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
			} finally {
				if (aException != null) {
                    ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public OlapFramework.Olap.Security.RoleInfo RoleInfoGet(ref DataPortalTicket aTicket, OlapDataPortalParameterSecurityRoleInfo aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.RoleInfoGet(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				return null;
			} finally {
				if (aException != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public void RoleInfoSet(ref DataPortalTicket aTicket, OlapDataPortalParameterSecurityRoleInfo aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				lDataPortal.Executor.RoleInfoSet(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
			} finally {
				if (aException != null) {
                    ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public String[] RoleNameForDeleteGet(ref DataPortalTicket aTicket, OlapDataPortalParameterSecurityRoles aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.RoleNameForDeleteGet(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				return null;
			} finally {
				if (aException != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public FrameworkBase.Collections.KeyValueCollectionEx RoleNamesForDeleteGet(ref DataPortalTicket aTicket, OlapDataPortalParameterSecurityRoles[] aParameters, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.RoleNamesForDeleteGet(ref aTicket, lDataPortal, aParameters, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				return null;
			} finally {
				if (aException != null) {
                    ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public OlapFramework.Olap.Security.RolesBackupInfo RolesBackupGet(ref DataPortalTicket aTicket, OlapDataPortalParameterSecurityRolesBackup aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.RolesBackupGet(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				return null;
			} finally {
				if (aException != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public OlapFramework.Olap.Security.RolesRestoreInfo RolesBackupRestore(ref DataPortalTicket aTicket, OlapDataPortalParameterSecurityRolesBackup aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.RolesBackupRestore(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				return null;
			} finally {
				if (aException != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
                }
			}
		}

		[WebMethod]
		public Boolean SecurityTest(ref DataPortalTicket aTicket, OlapDataPortalParameterSecurityTest aParameter, out ExceptionRemote aException) {
			aException = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				return lDataPortal.Executor.SecurityTest(ref aTicket, lDataPortal, aParameter, out aException);
			} catch (Exception lException) {
				aException = new ExceptionRemote(lException);
				// On any throw the test reports false. If the error is an ExceptionLimitations,
				// the finally also clears it, so the caller sees a plain false.
				return false;
			} finally {
				if (aException != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), aException);
					if (aException.Exception is ExceptionLimitations) {
						aException = null;
					}
				}
			}
		}

		[WebMethod]
		public ActionCancelResult ExecutionCancelGet(ref DataPortalTicket aTicket, OlapDataPortalParameterAction aParameter) {
			ActionCancelResult lResult = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				lResult = lDataPortal.Executor.ExecutionCancelGet(ref aTicket, lDataPortal, aParameter);
			} catch (Exception lException) {
				// On a throw, a fresh result holding only the exception replaces anything the
				// executor might have produced.
				lResult = new ActionCancelResult { Exception = lException };
			} finally {
				if (lResult.Exception != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), lResult.Exception);
					// Clearing the property on the result object means the caller gets the result
					// without the limitation error, although it has already been queued for
					// logging.
					if (lResult.Exception is ExceptionLimitations) {
						lResult.Exception = null;
					}
				}
			}
			// The return comes after the finally, so the caller receives the result as the finally
			// left it.
			return lResult;
		}

		[WebMethod]
		public ActionExecutionStatusResult ExecutionStatusGet(ref DataPortalTicket aTicket, OlapDataPortalParameterAction aParameter) {
			ActionExecutionStatusResult lResult = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				lResult = lDataPortal.Executor.ExecutionStatusGet(ref aTicket, lDataPortal, aParameter);
			} catch (Exception lException) {
				lResult = new ActionExecutionStatusResult { Exception = lException };
			} finally {
				if (lResult.Exception != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), lResult.Exception);
					if (lResult.Exception is ExceptionLimitations) {
						lResult.Exception = null;
					}
				}
			}
			return lResult;
		}

		[WebMethod]
		public ActionResult ActionExecuteQueue(ref DataPortalTicket aTicket, OlapDataPortalParameterAction aParameter) {
			ActionResult lResult = null;
			try {
				RequestValidate();
				// WebPreExecute runs on the action before the portal is created. If it throws, the
				// executor is never called and the result holds only that exception.
				aParameter.Action.WebPreExecute();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				// The action queued is the one that was just pre-executed.
				lResult = lDataPortal.Executor.ActionExecuteQueue(ref aTicket, lDataPortal, aParameter);
			} catch (Exception lException) {
				lResult = new ActionResult { Exception = lException };
			} finally {
				if (lResult.Exception != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), lResult.Exception);
					if (lResult.Exception is ExceptionLimitations) {
						lResult.Exception = null;
					}
				}
			}
			return lResult;
		}

		[WebMethod]
		public ActionResult ActionExecuteEnd(ref DataPortalTicket aTicket, OlapDataPortalParameterAction aParameter) {
			ActionResult lResult = null;
			try {
				RequestValidate();
				OlapDataPortalBase lDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
				lResult = lDataPortal.Executor.ActionExecuteEnd(ref aTicket, lDataPortal, aParameter);
				// WebPostExecute runs on the action carried by the executor's result. If it
				// throws, the executor's result is discarded and replaced by a new ActionResult
				// holding only that exception.
				lResult.Action.WebPostExecute();
			} catch (Exception lException) {
				lResult = new ActionResult { Exception = lException };
			} finally {
				// The null check lets this finally block run even when no result object exists.
				if (lResult != null  &&  lResult.Exception != null) {
					ServerException(SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()), lResult.Exception);
					if (lResult.Exception is ExceptionLimitations) {
						lResult.Exception = null;
                    }
				}
			}
			return lResult;
		}
	}
}
