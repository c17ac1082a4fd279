// Stand-in for the maker's file management service (GALREVAN.FileManagementService): files are saved under the
// host's web root and served from there.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Business;

namespace GALREVAN.FileManagementService.Entities
{
    public enum FileTypeEnum
    {
        Other,
        Image
    }

    public class FileEntity
    {
        public Guid ApplicationId { get; set; }
        public string Name { get; set; }
        public FileMetadata FileMetadataObject { get; set; }
    }

    public class FileMetadata
    {
        public string AbsoluteUri { get; set; }
    }
}

namespace GALREVAN.FileManagementService.Common
{
    public static class FileUtils
    {
        private static readonly string[] ImageExtensions = [".png", ".jpg", ".jpeg", ".gif", ".bmp", ".webp"];

        public static FileTypeEnum GetFileType(string fileName) =>
            ImageExtensions.Contains(Path.GetExtension(fileName).ToLowerInvariant()) ? FileTypeEnum.Image : FileTypeEnum.Other;

        public static FileEntity ConvertIFormFileToFileEntity(this IFormFile file, Guid appId, RequestUser actor) =>
            new() { ApplicationId = appId, Name = file.FileName };
    }
}

namespace GALREVAN.FileManagementService.Business
{
    public interface IFileValidator
    {
        Task ValidFile(IFormFile file);
    }

    public class FileValidator : IFileValidator
    {
        private const long MaxSize = 3 * 1024 * 1024;

        public Task ValidFile(IFormFile file) =>
            file.Length > MaxSize ? throw new ArgumentException("FileTooLarge{3MB}") : Task.CompletedTask;
    }

    public interface IFileService
    {
        Task<FileEntity> UploadAsync(Guid appId, FileEntity file, IFormFile formFile, RequestUser actor);
    }

    public class FileService(IWebHostEnvironment environment) : IFileService
    {
        public async Task<FileEntity> UploadAsync(Guid appId, FileEntity file, IFormFile formFile, RequestUser actor)
        {
            var url = $"/uploads/{file.ApplicationId}/{Guid.NewGuid()}{Path.GetExtension(file.Name)}";
            var path = Path.Combine(environment.WebRootPath, url.TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            await using (var stream = File.Create(path))
            {
                await formFile.CopyToAsync(stream);
            }
            file.FileMetadataObject = new FileMetadata { AbsoluteUri = url };
            return file;
        }
    }
}
