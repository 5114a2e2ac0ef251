/*
 * Defines ApplicationException subclasses that carry the data callers need to react: a suspension
 * interval, a fault code, lists of server files, a server-side-copy flag, or a validation reason.
 * Most set no message of their own, so the base default message applies.
 */
using System;
using SpExec.WebDrive.WebRole.Service;

namespace EMS.Impl.Exceptions
{
    public class AccountSuspendedTooManyDevicesException : ApplicationException
    {
        public TimeSpan ExpirationInterval { get; private set; }

        public AccountSuspendedTooManyDevicesException(TimeSpan expirationInterval)
        {
            this.ExpirationInterval = expirationInterval;
        }
    }

    public class AuthenticationHeaderCorruptException : ApplicationException
    {
        public string FaultCode { get; private set; }

        public AuthenticationHeaderCorruptException(string faultCode)
        {
            this.FaultCode = faultCode;
        }
    }

    public class DictationChangedOnServerException : ApplicationException
    {
        public WebDriveFileInfoWithHash[] FilesToDownload { get; private set; }
        public WebDriveFileInfoWithHash[] FilesToDelete { get; private set; }

        /// <summary>
        /// Leaves both file arrays null, so readers must handle a change with no file details.
        /// </summary>
        public DictationChangedOnServerException()
        { }

        public DictationChangedOnServerException(WebDriveFileInfoWithHash[] filesToDownload, WebDriveFileInfoWithHash[] filesToDelete)
        {
            this.FilesToDownload = filesToDownload;
            this.FilesToDelete = filesToDelete;
        }
    }

    public class DictationDeletedOnServerException : ApplicationException
    {
        public DictationDeletedOnServerException()
        { }
    }

    public class DictationFileAlreadyExistsException : ApplicationException
    {
        /// <summary>
        /// False unless the constructor is told otherwise.
        /// </summary>
        public bool IsServerSideCopy { get; private set; }

        public DictationFileAlreadyExistsException(bool isServerSideCopy = false)
        {
            this.IsServerSideCopy = isServerSideCopy;
        }

        /// <summary>
        /// A null inner exception gives an empty message rather than the default one.
        /// </summary>
        public DictationFileAlreadyExistsException(Exception innerException, bool isServerSideCopy = false) :
            base(innerException != null ? innerException.Message : "", innerException)
        {
            this.IsServerSideCopy = isServerSideCopy;
        }
    }

    public class DictationFileHashCheckFailedException : ApplicationException
    {
        public DictationFileHashCheckFailedException()
        {}
    }
 
    public class DictationFileNotFoundException : ApplicationException
    {
        public DictationFileNotFoundException()
        { }
    }

    public class DictationNotSupportedException : ApplicationException 
    {
        /// <summary>
        /// The reason text becomes the exception message.
        /// </summary>
        public DictationNotSupportedException(String whyNotSupported) :
            base(whyNotSupported)
        {}
    }

    public class FolderNotFoundException : ApplicationException
    {
        /// <summary>
        /// A null ex passes a null message, so the base default message is used.
        /// </summary>
        public FolderNotFoundException(Exception ex) :
            base(ex != null ? ex.Message : null, ex) { }
    }

    public class UserValidationException : ApplicationException
    {
        public ValidationErrorReason ValidationErrorReason { get; private set; }

        /// <summary>
        /// With no reason given, the failure counts as AuthenticationError.
        /// </summary>
        public UserValidationException()
        {
            ValidationErrorReason = ValidationErrorReason.AuthenticationError;
        }

        public UserValidationException(ValidationErrorReason validationErrorReason)
        {
            ValidationErrorReason = validationErrorReason;
        }
    }
}
