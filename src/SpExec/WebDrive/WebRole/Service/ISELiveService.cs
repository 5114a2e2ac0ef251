/*
 * WCF service contract for dictation upload, settings lookup and dictation and attachment queries.
 * Uploads use a Begin and End operation pair. The Begin call takes the client's file status and
 * returns results. The End call takes tokened file status plus files to delete, and
 * GetBlobReferenceForUpload supplies a transfer token for a folder. The FaultContract attributes
 * list the typed faults each operation may send to clients.
 */
using System;
using System.ServiceModel;
using Zentevik.GALNENIA.SpeechExec.WebRole.Service.Faults;
using SELive.Service.Web.Common.Types;

namespace SpExec.WebDrive.WebRole.Service
{
    /// <summary>
    /// The Namespace and Name fix the contract's identity on the wire, so changing either breaks
    /// message matching with existing clients.
    /// </summary>
    [ServiceContract(Namespace = "http://service.example/SELiveService/2012/01", Name = "SELiveService")]
    public interface ISELiveService
    {
        /// <summary>
        /// Takes the client's file status and returns an array of results. The declared faults
        /// cover server-side changes, deletions, missing folders, existing files and corrupt
        /// authentication headers.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(UnexpectedFault))]
        [FaultContract(typeof(UserDoesNotExistOrPasswordIsInvalidFault))]
        [FaultContract(typeof(DictationChangedOnServerFault))]
        [FaultContract(typeof(FolderNotFoundFault))]
        [FaultContract(typeof(AuthenticationHeaderCorruptFault))]
        [FaultContract(typeof(DictationDeletedOnServerFault))]
        [FaultContract(typeof(DictationFileAlreadyExistsFault))]
        BeginUploadResult[] BeginUploadDictation(Guid dictationId, Guid sourceFolderId, WebDriveFileClientStatusForUpload[] dictationFileStatus);

        /// <summary>
        /// Unlike the Begin call, it also takes a target folder id and a list of files to delete,
        /// and it returns nothing, so success means no fault was raised.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(UnexpectedFault))]
        [FaultContract(typeof(UserDoesNotExistOrPasswordIsInvalidFault))]
        [FaultContract(typeof(DictationChangedOnServerFault))]
        [FaultContract(typeof(DictationFileAlreadyExistsFault))]
        [FaultContract(typeof(FolderNotFoundFault))]
        [FaultContract(typeof(AuthenticationHeaderCorruptFault))]
        [FaultContract(typeof(DictationDeletedOnServerFault))]
        void EndUploadDictation(Guid dictationId, Guid sourceFolderId, Guid targetFolderId, WebDriveFileClientStatusForUploadWithToken[] dictationFileStatus, WebDriveFileClientStatusForUploadWithToken[] filesToDelete);

        [OperationContract]
        [FaultContract(typeof(UnexpectedFault))]
        [FaultContract(typeof(UserDoesNotExistOrPasswordIsInvalidFault))]
        [FaultContract(typeof(FolderNotFoundFault))]
        [FaultContract(typeof(AuthenticationHeaderCorruptFault))]
        FileTransferToken GetBlobReferenceForUpload(Guid folderId, string transferId);

        /// <summary>
        /// The only operation here that names a user by email and role.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(UnexpectedFault))]
        [FaultContract(typeof(UserDoesNotExistOrPasswordIsInvalidFault))]
        [FaultContract(typeof(UserNotFoundFault))]
        [FaultContract(typeof(AuthenticationHeaderCorruptFault))]
        UserSettingsContext GetUserSettings(string userEmail, UserRole userRole);

        [OperationContract]
        [FaultContract(typeof(UnexpectedFault))]
        [FaultContract(typeof(UserDoesNotExistOrPasswordIsInvalidFault))]
        [FaultContract(typeof(UserNotFoundFault))]
        [FaultContract(typeof(AuthenticationHeaderCorruptFault))]
        TranscriptionServiceAccountSettingsContext GetTranscriptionServiceAccountSettings();

        [OperationContract]
        [FaultContract(typeof(UnexpectedFault))]
        [FaultContract(typeof(UserDoesNotExistOrPasswordIsInvalidFault))]
        [FaultContract(typeof(UserNotFoundFault))]
        [FaultContract(typeof(AuthenticationHeaderCorruptFault))]
        NdevSrSettingsContext GetNdevSrSettings();
        
        /// <summary>
        /// It declares only UnexpectedFault, so authentication, user and folder faults are not part
        /// of its contract, unlike the other operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(UnexpectedFault))]
        DictationsContext GetDictationsInfo(Guid [] dictationIds);
        
        /// <summary>
        /// The only operation that declares DictationFileNotFoundFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(UnexpectedFault))]
        [FaultContract(typeof(UserDoesNotExistOrPasswordIsInvalidFault))]
        [FaultContract(typeof(FolderNotFoundFault))]
        [FaultContract(typeof(DictationFileNotFoundFault))]
        [FaultContract(typeof(AuthenticationHeaderCorruptFault))]
        AttachmentInfo GetAttachmentInfo(Guid dictationId);
    }
}
