/*
 * Streams an OkHttp response body to a file on an Android background thread and reports the
 * outcome through a task that callers await via WaitToken. DoInBackground reads into a buffer of
 * the chunk size, passes each full buffer and the final partial one to Write, and calls the
 * progress callback with the bytes read so far and the content length. Write either appends to the
 * file or, when the Content-Encoding is gzip, gathers the bytes in memory so the whole body can be
 * decompressed and written after the last chunk.
 */
using Android.OS;
using Java.Lang;
using MeldeVel.OkHttp;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Siesta.Client.Android
{
	class DownloadTask : global::Android.OS.AsyncTask
	{
        /// <summary>
        /// Completed once per run: its result is 200 on success or -3 on a short read, and it
        /// faults on errors or cancellation.
        /// </summary>
        TaskCompletionSource<int> m_tcs;
        readonly Response m_response;
        readonly string m_path;
        readonly Action<long, long> m_progessCallback;
        CancellationToken m_cancelToken;
        /// <summary>
        /// The constructor always replaces this initial value with its argument, which sets the
        /// size of the read buffer.
        /// </summary>
        readonly int m_chunkSize = 1000000;
        /// <summary>
        /// Created by Write on the first gzip chunk; null means the body was written straight to
        /// the file.
        /// </summary>
        MemoryStream m_gzipBody;
        
        public DownloadTask( Response response, CancellationToken cancelToken, string path, Action<long, long> progessCallback, int chunkSize )
		{
            m_response = response;
            m_cancelToken = cancelToken;
			m_tcs = new TaskCompletionSource<int>();
            m_path = path;
            m_progessCallback = progessCallback;
            m_chunkSize = chunkSize;
        }

		public Task WaitToken 
		{
			get { return m_tcs.Task; }
		}

		protected override Java.Lang.Object DoInBackground(params Java.Lang.Object [] @params)
		{
            var body = m_response.Body();
            // A null body counts as zero length and is refused below; ContentLength is -1 when the
            // server sends no length, which takes the read-to-end path.
            long contentSize = body != null ? body.ContentLength() : 0;
            if (contentSize != 0)
            { 
			    try
			    {
                    m_cancelToken.ThrowIfCancellationRequested();

                    long toRead = contentSize;
                    long totalRead = 0;
                    long written = 0;

					var directory = Path.GetDirectoryName( m_path );
					if( !Directory.Exists( directory ) )
						Directory.CreateDirectory( directory );

					if( m_progessCallback != null )
					{
						m_progessCallback( 0, contentSize );
					}


					using ( var fileStream = new FileStream( m_path, FileMode.Create, FileAccess.Write ) )
					{
						using ( Stream inStream = body.ByteStream() )
						{
							var buffer = new byte[ m_chunkSize ];
							// With an unknown length, toRead starts at -1 and only moves further
							// below zero, so the loop ends only on the break when Read returns
							// nothing.
							while( toRead != 0 )
							{
								// Reads fill the buffer from offset written, so several short
								// reads make one chunk: with a chunk size of 1000000, reads of
								// 400000, 400000 and 200000 bring written to 1000000 and trigger
								// one Write.
								var read = inStream.Read( buffer, (int)written, m_chunkSize - (int)written );
								if( read <= 0 )
								{
									if( contentSize < 0 )
										break;
									// When a known length ends early, the task completes with -3
									// rather than an exception, and the partial file stays on
									// disk.
									m_tcs.TrySetResult( -3 );
									return null;
								}

								totalRead += read;
								written  += read;
                                toRead   -= read;

                                if ( written >= m_chunkSize)
                                {
                                    Write(buffer, fileStream, (int) written);

                                    if (m_progessCallback != null)
                                    {
                                        m_progessCallback(totalRead, contentSize); 
                                    }

                                    written = 0;
                                    // Cancellation is checked only between chunks; the exception
                                    // is caught below and faults the task.
                                    m_cancelToken.ThrowIfCancellationRequested();
                                }
							}

						    // Last chunk
						    Write(buffer, fileStream, (int) written);
						    if (m_gzipBody != null)
						    {
						        byte[] uncompressedData = GZipUtilities.Decompress(m_gzipBody.ToArray());
						        fileStream.Write(uncompressedData, 0, uncompressedData.Length);
						    }

						    if (m_progessCallback != null)
						    {
						        m_progessCallback(totalRead, contentSize);
						    }
						}
					}
				}
				catch( System.Exception ex )
				{
					// Any failure, including OperationCanceledException, faults the task; the
					// TrySetResult(200) after this block then does nothing, because the task is
					// already complete.
					m_tcs.TrySetException(ex);
				}
            }
            else
            {
                m_tcs.TrySetException(new System.NotImplementedException("Cannot download a file with 0 content length"));
            }
            
            m_tcs.TrySetResult(200);
			return null;
		}

        /// <summary>
        /// Chooses the destination on each call from the response's Content-Encoding, compared
        /// case-insensitively; any other or missing encoding writes straight to the file.
        /// </summary>
        public void Write(byte[] buffer, FileStream fileStream, int count)
        {
            var contentEncoding = m_response.Header("Content-Encoding");
            if (contentEncoding != null &&
                contentEncoding.ToLower() == "gzip")
            {
                // The chunks are pieces of one gzip stream: gather them, and unzip the whole after the last
                if (m_gzipBody == null)
                    m_gzipBody = new MemoryStream();
                m_gzipBody.Write(buffer, 0, count);
            }
            else
            {
                fileStream.Write(buffer, 0, count);
            }
        }
    }
}
