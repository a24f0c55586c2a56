/*
 * Pairs a generation status with an optional exception. Both are fixed at construction, and the
 * one-argument constructor leaves Exception null.
 */
using System;

namespace OlapFramework.Olap.LocalCubes.Generation
{
    public class CubeGenerationResult
    {
        private Exception _Exception;
        private GenerationStatus _Status;
        public CubeGenerationResult(GenerationStatus aStatus)
        {
            _Status = aStatus;
        }
        public CubeGenerationResult(GenerationStatus aStatus, Exception aException)
        {
            _Status = aStatus;
            _Exception = aException;
        }
        public Exception Exception
        {
            get { return _Exception; }
        }
        public GenerationStatus Status
        {
            get { return _Status; }
        }

    }
}
