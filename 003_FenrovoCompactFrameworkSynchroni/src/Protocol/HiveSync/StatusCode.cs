using System;
using Fenrovo.CompactFramework.Synchronization.Properties;
using SystemCollections=System.Collections;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync {
  /// <summary>
  /// Captures the various status codes and the associated numeric code.
  /// </summary>
  public sealed class StatusCode {
    /// <summary>
    /// A lookup table relating the status codes to the array of text descriptors
    /// </summary>
    private static SystemCollections.Hashtable descriptions;

    /// <summary>
    /// Runs once before first use. A duplicate key makes Hashtable.Add throw, which fails type
    /// initialization for the whole class. Keys are boxed shorts, because every constant added here
    /// is a short.
    /// </summary>
    static StatusCode()
    {
      descriptions = new SystemCollections.Hashtable();

      descriptions.Add(IN_PROGRESS, "IN PROGRESS");
      descriptions.Add(OK, "OK");
      descriptions.Add(ITEM_ADDED, "ITEM ADDED");
      descriptions.Add(ACCEPTED_FOR_PROCESSING, "ACCEPTED FOR PROCESSING");
      descriptions.Add(NONAUTHORITATIVE_RESPONSE, "NONAUTHORITATIVE RESPONSE");
      descriptions.Add(NO_CONTENT, "NO CONTENT");
      descriptions.Add(RESET_CONTENT, "RESET CONTENT");
      descriptions.Add(PARTIAL_CONTENT, "PARTIAL CONTENT");
      descriptions.Add(CONFLICT_RESOLVED_WITH_MERGE, "CONFLICT RESOLVED WITH MERGE");
      descriptions.Add(CONFLICT_RESOLVED_WITH_CLIENT_COMMAND_WINNING, "CONFLICT RESOLVED WITH CLIENT COMMAND WINNING");
      descriptions.Add(CONFLICT_RESOLVED_WITH_DUPLICATE, "CONFLICT RESOLVED WITH DUPLICATE");
      descriptions.Add(DELETE_WITHOUT_ARCHIVE, "DELETE WITHOUT ARCHIVE");
      descriptions.Add(ITEM_NOT_DELETED, "ITEM NOT DELETED");
      descriptions.Add(AUTHENTICATION_ACCEPTED, "AUTHENTICATION ACCEPTED");

      descriptions.Add(BAD_REQUEST, "BAD REQUEST");
      // These two descriptions come from resources, so they can be localized. All the others are
      // fixed English text.
      descriptions.Add(INVALID_CREDENTIALS, Resources.SyncError_InvalidUsernameOrPassword);
      descriptions.Add(PAYMENT_REQUIRED, "PAYMENT REQUIRED");
      descriptions.Add(FORBIDDEN, "FORBIDDEN");
      descriptions.Add(NOT_FOUND, "NOT FOUND");
      descriptions.Add(COMMAND_NOT_ALLOWED, "COMMAND NOT ALLOWED");
      descriptions.Add(OPTIONAL_FEATURE_NOT_SUPPORTED, "OPTIONAL FEATURE NOT SUPPORTED");
      descriptions.Add(MISSING_CREDENTIALS, "MISSING CREDENTIALS");
      descriptions.Add(REQUEST_TIMEOUT, "REQUEST TIMEOUT");
      descriptions.Add(UPDATE_CONFLICT, "UPDATE CONFLICT");
      descriptions.Add(GONE, "GONE");
      descriptions.Add(SIZE_REQUIRED, "SIZE REQUIRED");
      descriptions.Add(INCOMPLETE_COMMAND, "INCOMPLETE COMMAND");
      descriptions.Add(REQUESTED_ENTITY_TOO_LARGE, "REQUESTED ENTITY TOO LARGE");
      descriptions.Add(URI_TOO_LONG, "URI TOO LONG");
      descriptions.Add(UNSUPPORTED_MEDIA_TYPE, "UNSUPPORTED MEDIA TYPE");
      descriptions.Add(REQUESTED_SIZE_TOO_BIG, "REQUESTED SIZE TOO BIG");
      descriptions.Add(RETRY_LATER, "RETRY LATER");
      descriptions.Add(ALREADY_EXISTS, "ALREADY EXISTS");
      descriptions.Add(CONFLICT_RESOLVED_WITH_SERVER_DATA, "CONFLICT RESOLVED WITH SERVER DATA");
      descriptions.Add(DEVICE_FULL, "DEVICE FULL");
      descriptions.Add(UNKNOWN_SEARCH_GRAMMAR, "UNKNOWN SEARCH GRAMMAR");
      descriptions.Add(BAD_CGI_SCRIPT, "BAD CGI SCRIPT");
      descriptions.Add(SOFT_DELETE_CONFLICT,"SOFT DELETE CONFLICT");

      descriptions.Add(COMMAND_FAILED, "COMMAND FAILED");
      descriptions.Add(COMMAND_NOT_IMPLEMENTED, "COMMAND NOT IMPLEMENTED");
      descriptions.Add(BAD_GATEWAY, "BAD GATEWAY");
      descriptions.Add(SERVICE_UNAVAILABLE, "SERVICE UNAVAILABLE");
      descriptions.Add(GATEWAY_TIMEOUT, "GATEWAY TIMEOUT");
      descriptions.Add(VERSION_NOT_SUPPORTED, "VERSION NOT SUPPORTED");
      descriptions.Add(PROCESSING_ERROR, "PROCESSING ERROR");
      descriptions.Add(ATOMIC_FAILED, "ATOMIC FAILED");
      descriptions.Add(REFRESH_REQUIRED, "REFRESH REQUIRED");
      descriptions.Add(RECIPIENT_EXCEPTION_RESERVED1, "RECIPIENT EXCEPTION RESERVED1");
      descriptions.Add(DATASTORE_FAILURE, "DATASTORE FAILURE");

      descriptions.Add(SERVER_FAILURE, "SERVER FAILURE");
      descriptions.Add(SYNCHRONIZATION_FAILED, "SYNCHRONIZATION FAILED");
      descriptions.Add(PROTOCOL_VERSION_NOT_SUPPORTED, "PROTOCOL VERSION NOT SUPPORTED");
      descriptions.Add(SESSION_ABORTED, "SESSION ABORTED");
      descriptions.Add(SESSION_DECLINED, "SESSION_DECLINED");
      descriptions.Add(PROTOCOL_CHANGED, "PROTOCOL_CHANGED");
      descriptions.Add(CLIENT_DEVICE_CHANGED, Resources.SyncError_ClientDeviceChanged);
      descriptions.Add(UNINSTALL_APP, "UNINSTALL_APP");
    }

    /// <summary>
    /// Looks up the code as a boxed short, which matches the keys. Codes without an entry return
    /// null rather than throwing. That includes all of 300 to 308, 425, 430, 431 and 519.
    /// </summary>
    public static string getStatusDescription(short code)
    {
      // Hashtable returns null for a missing key, so this check is the only branch for unknown
      // codes.
      if (descriptions[code]==null) {
        return null;
      }
      return descriptions[code].ToString();
    }

    /// <summary>
    /// Informational status code. Command received and processing it.
    /// </summary>
    public const short IN_PROGRESS = 101;

    /// <summary>
    /// Successful report. Command successfully executed.
    /// Success
    /// </summary>
    public const short OK = 200;

    /// <summary>
    /// Success
    /// </summary>
    public const short ITEM_ADDED = 201;

    /// <summary>
    /// Success
    /// </summary>
    public const short ACCEPTED_FOR_PROCESSING = 202;

    /// <summary>
    /// Success
    /// </summary>
    public const short NONAUTHORITATIVE_RESPONSE = 203;

    /// <summary>
    /// Success
    /// </summary>
    public const short NO_CONTENT = 204;

    /// <summary>
    /// Success
    /// </summary>
    public const short RESET_CONTENT = 205;

    /// <summary>
    /// Success
    /// </summary>
    public const short PARTIAL_CONTENT = 206;

    /// <summary>
    /// Success
    /// </summary>
    public const short CONFLICT_RESOLVED_WITH_MERGE = 207;

    /// <summary>
    /// Success
    /// </summary>
    public const short CONFLICT_RESOLVED_WITH_CLIENT_COMMAND_WINNING =		208;

    /// <summary>
    /// Success
    /// </summary>
    public const short CONFLICT_RESOLVED_WITH_DUPLICATE = 209;

    /// <summary>
    /// Success
    /// </summary>
    public const short DELETE_WITHOUT_ARCHIVE = 210;

    /// <summary>
    /// Success
    /// </summary>
    public const short ITEM_NOT_DELETED = 211;

    /// <summary>
    /// Success
    /// </summary>
    public const short AUTHENTICATION_ACCEPTED = 212;

    /// <summary>
    /// Synchronization Request completed
    /// </summary>
    public const short SYNC_COMPLETE = 300;

    /// <summary>
    /// INSTALL_APPLICATION
    /// </summary>
    public const short INSTALL_APPLICATION = 301;

    /// <summary>
    /// UPDATE_APPLICATION
    /// </summary>
    public const short UPDATE_APPLICATION = 302;

    /// <summary>
    /// SYNC_REQUIRED
    /// </summary>
    public const short SYNC_REQUIRED = 303;

    /// <summary>
    /// EXEC_REQUIRED
    /// </summary>
    public const short EXEC_REQUIRED = 304;

    /// <summary>
    /// FSYNC_REQUIRED
    /// </summary>
    public const short FSYNC_REQUIRED = 305;

    /// <summary>
    /// CLIENT_SOFTWARE_UPDATE_REQUIRED
    /// </summary>
    public const short CLIENT_SOFTWARE_UPDATE_REQUIRED = 306;

    /// <summary>
    /// RECOVER_APPLICATION
    /// </summary>
    public const short RECOVER_APPLICATION = 307;

    /// <summary>
    /// CLIENT_SOFTWARE_UPDATE_REQUIRED_MANDATORY
    /// </summary>
    public const short CLIENT_SOFTWARE_UPDATE_REQUIRED_MANDATORY = 308;

    /// <summary>
    /// Malformed server request
    /// </summary>
    public const short BAD_REQUEST = 400;

    /// <summary>
    /// Authentication failure
    /// </summary>
    public const short INVALID_CREDENTIALS = 401;

    /// <summary>
    /// For future use
    /// </summary>
    public const short PAYMENT_REQUIRED = 402;

    /// <summary>
    /// Synchronization refused by server
    /// </summary>
    public const short FORBIDDEN = 403;

    /// <summary>
    /// Data not found
    /// </summary>
    public const short NOT_FOUND = 404;

    /// <summary>
    /// Command is not allowed
    /// </summary>
    public const short COMMAND_NOT_ALLOWED = 405;

    /// <summary>
    /// Optional feature not supported
    /// </summary>
    public const short OPTIONAL_FEATURE_NOT_SUPPORTED = 406;

    /// <summary>
    /// Missing credentials
    /// </summary>
    public const short MISSING_CREDENTIALS = 407;

    /// <summary>
    /// Request Timeout
    /// </summary>
    public const short REQUEST_TIMEOUT = 408;

    /// <summary>
    /// Update Conflict
    /// The delete and copy commands fail according to a soft-delete rule, that is, 
    /// if the target has been deleted.
    /// </summary>
    public const short UPDATE_CONFLICT = 409;

    /// <summary>
    /// Gone
    /// </summary>
    public const short GONE = 410;

    /// <summary>
    /// Size Required
    /// </summary>
    public const short SIZE_REQUIRED = 411;

    /// <summary>
    /// Incomplete Command
    /// </summary>
    public const short INCOMPLETE_COMMAND = 412;

    /// <summary>
    /// Requested data object exceeds the maximum size that either the recipient or 
    /// the transport mechanism can handle.
    /// </summary>
    public const short REQUESTED_ENTITY_TOO_LARGE = 413;

    /// <summary>
    /// URI Too Long
    /// </summary>
    public const short URI_TOO_LONG = 414;

    /// <summary>
    /// Unsupported Media Type or Format
    /// </summary>
    public const short UNSUPPORTED_MEDIA_TYPE = 415;

    /// <summary>
    /// Requested Size Too Big
    /// The recipient is in a position to indicate to the sending device what maximum data 
    /// object size it can support. In this case, if it receives a data object that is 
    /// larger than that maximum size, it regards the data object as disproportionate and
    /// may drop the connection,
    /// </summary>
    public const short REQUESTED_SIZE_TOO_BIG = 416;

    /// <summary>
    /// Retry Later
    /// The recipient can buffer the request and return a later time. 
    /// Unless the sending system is aware that it must retain a request that 
    /// is to be buffered and retried at a later time and has the ability to 
    /// do this, this status is not useful.
    /// </summary>
    public const short RETRY_LATER = 417;

    /// <summary>
    /// Already exists
    /// Since it is advisable for the sync server to inform the MDM client 
    /// about already exists condition, this status code is added to the list.
    /// </summary>
    public const short ALREADY_EXISTS = 418;

    /// <summary>
    /// Conflict Resolved with Server Data
    /// </summary>
    public const short CONFLICT_RESOLVED_WITH_SERVER_DATA = 419;

    /// <summary>
    /// Device Full
    /// </summary>
    public const short DEVICE_FULL = 420;

    /// <summary>
    /// Unknown Search Grammar
    /// </summary>
    public const short UNKNOWN_SEARCH_GRAMMAR = 421;

    /// <summary>
    /// Bad CGI-Script
    /// </summary>
    public const short BAD_CGI_SCRIPT = 422;

    /// <summary>
    /// Soft-Delete Conflict
    /// </summary>
    public const short SOFT_DELETE_CONFLICT = 423; 

    /// <summary>
    /// remote Modification conflict (both have been modified)
    /// </summary>
    public const short MUST_UPDATE = 425;

    /// <summary>
    /// MUST_UPDATE_CLIENT_SOFTWARE
    /// </summary>
    public const short MUST_UPDATE_CLIENT_SOFTWARE = 430;

    /// <summary>
    /// DEVICE_BUSY
    /// </summary>
    public const short DEVICE_BUSY = 431;

    /// <summary>
    /// Command Failed
    /// </summary>
    public const short COMMAND_FAILED = 500;

    /// <summary>
    /// Command not implemented
    /// </summary>
    public const short COMMAND_NOT_IMPLEMENTED = 501;

    /// <summary>
    /// Bad Gateway
    /// </summary>
    public const short BAD_GATEWAY = 502;

    /// <summary>
    /// Service Unavailable
    /// </summary>
    public const short SERVICE_UNAVAILABLE = 503;

    /// <summary>
    /// Gateway Timeout
    /// </summary>
    public const short GATEWAY_TIMEOUT = 504;

    /// <summary>
    /// Version Not Supported
    /// </summary>
    public const short VERSION_NOT_SUPPORTED = 505;

    /// <summary>
    /// Processing Error
    /// </summary>
    public const short PROCESSING_ERROR = 506;

    /// <summary>
    /// Atomic Failed
    /// </summary>
    public const short ATOMIC_FAILED = 507;

    /// <summary>
    /// Refresh Required
    /// </summary>
    public const short REFRESH_REQUIRED = 508;

    /// <summary>
    /// Recipient Exception; Reserved (close could be appropriate)
    /// </summary>
    public const short RECIPIENT_EXCEPTION_RESERVED1 = 509;

    /// <summary>
    /// Database failure
    /// </summary>
    public const short DATASTORE_FAILURE = 510;

    /// <summary>
    /// Server failure
    /// </summary>
    public const short SERVER_FAILURE = 511;

    /// <summary>
    /// Synchronization failed
    /// </summary>
    public const short SYNCHRONIZATION_FAILED = 512;

    /// <summary>
    /// Protocol Version Not Supported
    /// </summary>
    public const short PROTOCOL_VERSION_NOT_SUPPORTED = 513;

    /// <summary>
    /// if the server aborts further processing of a synchronization session.
    /// </summary>
    public const short SESSION_ABORTED = 514;

    /// <summary>
    /// SESSION_DECLINED
    /// </summary>
    public const short SESSION_DECLINED = 515;

    /// <summary>
    /// PROTOCOL_CHANGED
    /// </summary>
    public const short PROTOCOL_CHANGED = 516;

    /// <summary>
    /// CLIENT_DEVICE_CHANGED
    /// </summary>
    public const short CLIENT_DEVICE_CHANGED = 517;

    /// <summary>
    /// UNINSTALL_APP
    /// </summary>
    public const short UNINSTALL_APP = 518;

    /// <summary>
    /// INSTALL_APPLICATION_NOT_ALLOWED
    /// </summary>
    public const short INSTALL_APPLICATION_NOT_ALLOWED = 519;

    /// <summary>
    /// SESSION_EXPIRED
    /// </summary>
    public const int SESSION_EXPIRED = 10000;

    /// <summary>
    /// The class only holds statics and constants, so an instance carries no state.
    /// </summary>
    public StatusCode() {
      ;
    }
  }
}
